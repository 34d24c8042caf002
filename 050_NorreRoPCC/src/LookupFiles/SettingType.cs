/*
 * Setting categories: General is 0 and the default, Screen is 1.
 */
namespace NorreRo.PCC.LookupFiles
{
    public enum SettingType
    {
        General,
        Screen
    }
}
