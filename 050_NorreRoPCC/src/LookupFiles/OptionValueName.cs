/*
 * Option values: None is 0 and the enum's default, then Yes, then No.
 */
namespace NorreRo.PCC.LookupFiles
{
    public enum OptionValueName
    {
        None,
        Yes,
        No
    }
}
