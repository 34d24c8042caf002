/*
 * Tolerance divisions with fixed values from zero to two.
 */
namespace NorreRo.Core.Processes.Implementations
{
    public enum ToleranceDivision
    {
        Verify = 0,
        InService = 1,
        SingleWithoutClassification = 2,
    }
}
