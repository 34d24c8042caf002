/*
 * Tolerance specifications with fixed values from zero to four.
 */
namespace NorreRo.Core.Processes.Implementations
{
    public enum Specification
    {
        OIML = 0,
        HandBook44 = 1,
        EN45501 = 2,
        InService = 3,
        Maintenance = 4,
    }
}
