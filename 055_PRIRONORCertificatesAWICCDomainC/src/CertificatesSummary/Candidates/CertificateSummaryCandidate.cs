namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates
{
    public class CertificateSummaryCandidate
    {
        /// <summary>
        /// Status identifier for statement represented by <see cref="ValueObjects.CertificateStatement"/>
        /// </summary>
        public string CertificateStatement { get; set; }

        /// <summary>
        /// Optional remarks represented by <see cref="ValueObjects.OptionalRemarks"/> value object.
        /// </summary>
        public OptionalRemarksCandidate OptionalRemarks { get; set; }

        /// <summary>
        /// These flags tell summary validation which kinds of test were run.
        /// </summary>
        public bool AsFoundTestExists { get; set; }
        public bool AsLeftTestExists { get; set; }
        public string Comments { get; set; }
        public bool ProvideCustomerMIDAssessment { get; set; }

        public bool DisplayBeltSpeedWarning { get; set; }
    }
}
