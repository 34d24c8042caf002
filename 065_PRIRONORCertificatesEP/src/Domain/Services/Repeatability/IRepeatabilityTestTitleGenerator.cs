/*
 * Builds a repeatability test title from the smallest net weight and an optional tare.
 */
namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability
{
    public interface IRepeatabilityTestTitleGenerator
    {
        string Create(decimal smallestNetWeight, decimal? tare);
    }
}
