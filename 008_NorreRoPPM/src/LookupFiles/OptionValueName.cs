/*
 * Option answer values; None = 0 is what an unset field holds by default.
 */
namespace NorreRo.PPM.LookupFiles
{
    public enum OptionValueName
    {
        None = 0,
        Yes = 1,
        No = 2
    }
}
