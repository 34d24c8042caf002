/*
 * Three modes for disabling focused controls, numbered zero to two.
 */
namespace NorreRo.Core.Common
{
    public enum FocusedControlsDisablingMode
    {
        FocusedOnly = 0,
        FocusedOnlyWithBinding = 1,
        All = 2,
    }
}
