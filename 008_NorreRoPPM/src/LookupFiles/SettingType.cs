/*
 * Setting scope: General is 0 and the default, Screen is 1.
 */
namespace NorreRo.PPM.LookupFiles
{
    public enum SettingType
    {
        General = 0,
        Screen
    }
}
