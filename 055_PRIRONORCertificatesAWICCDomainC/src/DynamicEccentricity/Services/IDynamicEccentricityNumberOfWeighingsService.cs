/*
 * Computes the minimum dynamic eccentricity test count from weighing type, nominal net weight and
 * the OIML flag.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services
{
    public interface IDynamicEccentricityNumberOfWeighingsService
    {
        int GetMinimumNumberOfTests(string automaticWeighingType, decimal nominalNetWeight, bool isOimlClosest3WeighingTest);
    }
}
