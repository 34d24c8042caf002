/*
 * Holds certificate summary input, which the mapping profile converts into a
 * CertificateSummaryCandidate for the domain.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos
{
    public class CertificateSummaryDto
    {
        public string CertificateStatement { get; set; }
        /// <summary>
        /// These nested ambient-condition flags are mapped separately, to OptionalRemarksCandidate,
        /// by the same profile.
        /// </summary>
        public OptionalRemarksDto OptionalRemarks { get; set; }
        public bool AsFoundTestExists { get; set; }
        public bool AsLeftTestExists { get; set; }
        public string Comments { get; set; }
        public bool ProvideCustomerMIDAssessment { get; set; }
        public bool DisplayBeltSpeedWarning { get; set; }
    }
}
