/*
 * A three-value enum for length, width and height, numbered 0 to 2 by default.
 */
namespace NorreRo.Dimensioning.ViewModel
{
    public enum DimensionType
    {
        Length,

        Width,

        Height
    }
}
