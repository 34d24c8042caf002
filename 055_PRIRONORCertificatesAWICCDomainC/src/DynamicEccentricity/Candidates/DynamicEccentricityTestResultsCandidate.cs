/*
 * Carries the mean and deviation values of a dynamic eccentricity test, kept separately for the
 * left and right sides.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates
{
    public class DynamicEccentricityTestResultsCandidate
    {
        public decimal LeftMeanValue { get; set; }
        public decimal LeftDeviationValue { get; set; }
        public decimal RightMeanValue { get; set; }
        public decimal RightDeviationValue { get; set; }
    }
}
