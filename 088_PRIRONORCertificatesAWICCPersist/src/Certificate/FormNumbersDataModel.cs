namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate
{
    /// <summary>
    /// Represents certificate form numbers data.
    /// </summary>
    public sealed class FormNumbersDataModel
    {
        /// <summary>
        /// Gets/sets the Work Instruction Number of the certificate.
        /// </summary>
        public string WorkInstructionNumber { get; set; }

        /// <summary>
        /// Gets/sets the Form Number of the certificate.
        /// </summary>
        public string FormNumber { get; set; }

        /// <summary>
        /// Gets/sets the MID Work Instruction Number of the certificate (for Global).
        /// </summary>
        public string MIDWorkInstructionNumber { get; set; }
    }
}
