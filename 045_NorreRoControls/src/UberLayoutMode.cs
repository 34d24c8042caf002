/*
 * Two layout arrangements; TopBottom is zero, so it is the default value.
 */
namespace NorreRo.Controls
{
    public enum UberLayoutMode
    {
        TopBottom,
        LeftRight
    }
}
