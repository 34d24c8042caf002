/*
 * Lists platform shapes; None is zero, so it is the default value.
 */
namespace NorreRo.Controls
{
    public enum PlatformShape
    {
        None = 0,
        Rectangular,
        Long,
        Round,
        Triangular
    }
}
