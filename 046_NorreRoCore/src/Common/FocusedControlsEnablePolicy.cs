/*
 * Two policies: keep the current enabled state, or disable.
 */
namespace NorreRo.Core.Common
{
    public enum FocusedControlsEnablePolicy
    {
        RetainCurrent = 0,
        Disable = 1,
    }
}
