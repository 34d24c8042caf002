namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate
{
    /// <summary>
    /// Data model, which represents Printout Options data.
    /// </summary>
    public class PrintoutOptionsDataModel
    {
        /// <summary>
        /// Printout switches; both default to false, so a freshly created model includes neither
        /// item.
        /// </summary>
        public bool ProvideCustomerMIDAssessment { get; set; }

        public bool DisplayBeltSpeedWarning { get; set; }
    }
}
