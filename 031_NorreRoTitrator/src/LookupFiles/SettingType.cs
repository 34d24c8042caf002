/*
 * Enumerates the two setting kinds: general and screen.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public enum SettingType
    {
        General,
        Screen
    }
}
