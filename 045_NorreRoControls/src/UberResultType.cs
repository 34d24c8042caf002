/*
 * Result states in rising order; NA is zero, so it is the default value.
 */
namespace NorreRo.Controls
{
    public enum UberResultType
    {
        NA = 0,
        Passed,
        Warning,
        Failed
    }
}
