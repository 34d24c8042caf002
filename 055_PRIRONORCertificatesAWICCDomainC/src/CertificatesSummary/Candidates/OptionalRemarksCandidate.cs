/*
 * Holds three settable ambient-condition flags as plain input, which OptionalRemarks copies into
 * its value object.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates
{
    public class OptionalRemarksCandidate
    {
        public bool AmbientConditionNone { get; set; }
        public bool AmbientConditionAirDrafts { get; set; }
        public bool AmbientConditionUnstableStructure { get; set; }
    }
}
