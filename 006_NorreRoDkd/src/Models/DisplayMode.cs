/*
 * Changeover halves readability in the rounding components unless ignoreHrv is set.
 */
namespace NorreRo.Dkd.Models
{
    public enum DisplayMode
    {
        Normal,
        HighResolution,
        Changeover
    }
}
