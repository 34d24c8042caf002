/*
 * Carries result figures; only the correction factor may be absent, while span, maximum and
 * minimum default to zero.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates
{
    public class DynamicReproducibilityTestResultsCandidate
    {
        public decimal? RecommendedCorrectionFactor { get; set; }
        public decimal IndicationSpan { get; set; }
        public decimal MaximumIndication { get; set; }
        public decimal MinimumIndication { get; set; }
    }
}
