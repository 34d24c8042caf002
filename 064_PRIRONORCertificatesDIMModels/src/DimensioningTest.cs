/*
 * Orders six test sections, numbered 0 through 5 from SystemCondition to ServiceRecommendations.
 */
namespace PRIRONOR.Certificates.DIM.Models
{
    public enum DimensioningTest
    {
        SystemCondition = 0,
        DimensionalAccuracy,
        DimensionalPerformance,
        ClippingZone,
        AdditionalProcedures,
        ServiceRecommendations,
    }
}
