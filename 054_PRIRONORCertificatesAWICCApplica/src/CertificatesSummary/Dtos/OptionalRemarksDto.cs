/*
 * Holds the ambient-condition flags for a summary's optional remarks; AutoMapper maps them onto
 * OptionalRemarksCandidate.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos
{
    public class OptionalRemarksDto
    {
        public bool AmbientConditionNone { get; set; }
        public bool AmbientConditionAirDrafts { get; set; }
        public bool AmbientConditionUnstableStructure { get; set; }
    }
}
