/*
 * Declares minimum test counts for repeatability, from tolerance, weighing type and load weight,
 * and for reproducibility, from load weight alone.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    public interface IDynamicNumberOfWeighingsService
    {
        int GetRepeatabilityMinimumNumberOfTests(string standardTolerance, string automaticWeighingType, decimal testLoadWeight);

        int GetReproducibilityMinimumNumberOfTests(decimal testLoadWeight);
    }
}
