/*
 * Lists platform positions; None is zero, so it is the default value.
 */
namespace NorreRo.Controls
{
    public enum PlatformPosition
    {
        None = 0,
        Front,
        Back,
        Left,
        Right
    }
}
