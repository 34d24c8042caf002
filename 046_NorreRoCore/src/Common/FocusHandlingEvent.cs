/*
 * Names the two focus events, gained or lost, with fixed values.
 */
namespace NorreRo.Core.Common
{
    public enum FocusHandlingEvent
    {
        GotFocus = 0,
        LostFocus = 1,
    }
}
