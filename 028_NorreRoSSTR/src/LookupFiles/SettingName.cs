/*
 * Numeric identifiers for the SSTR settings areas, from validation to acceptance.
 */
namespace NorreRo.SSTR.LookupFiles
{
    //do not change values
    public enum SettingName
    {
        Validation = 0,
        Solution = 1,
        TOC = 2,
        ResponseEfficiency = 3,
        Acceptance = 4,
    }
}
