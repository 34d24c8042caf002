using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate
{
    /// <summary>
    /// Represents all data necessary for the certificate summary.
    /// </summary>
    public class CertificateSummaryDataModel
    {
        /// <summary>
        /// Gets/sets certificate statement.
        /// </summary>
        public string CertificateStatement { get; set; }

        /// <summary>
        /// Gets/sets Optional Remarks data.
        /// </summary>
        public OptionalRemarksDataModel OptionalRemarks { get; set; }

        /// <summary>
        /// Gets/sets a list of the Arguments Of Performed Actions.
        /// </summary>
        public PerformedActionDatesDataModel PerformedActionDates { get; set; }

        /// <summary>
        /// Gets/sets a user comments on certify screen.
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Gets/sets certificate issued date.
        /// </summary>
        public DateTimeOffset IssuedDate { get; set; }

        /// <summary>
        /// Options that choose extra content on the printed certificate; null when no options were
        /// set.
        /// </summary>
        public PrintoutOptionsDataModel PrintoutOptions { get; set; }
    }
}
