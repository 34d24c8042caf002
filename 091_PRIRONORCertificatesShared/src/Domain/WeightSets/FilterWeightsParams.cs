/*
 * Carries optional weight filter criteria: nominal, conventional, tolerance and uncertainty each
 * pair a nullable value with a nullable epsilon, while Unit is a non-nullable mass unit enum.
 */
namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    using PRIRONOR.TD.Contracts.Devices.Enums;

    public record FilterWeightsParams
    {
        public decimal? NominalValue { get; set; }
        public decimal? NominalEpsilon { get; set; }

        public decimal? ConventionalValue { get; set; }
        public decimal? ConventionalEpsilon { get; set; }

        public decimal? ToleranceValue { get; set; }
        public decimal? ToleranceEpsilon { get; set; }

        public decimal? UncertaintyValue { get; set; }
        public decimal? UncertaintyEpsilon { get; set; }

        public MassUnitOfMeasure Unit { get; set; }
    }
}
