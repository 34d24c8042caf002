namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates
{
    /// <summary>
    /// Represents a NAWI pre-setup that will be used for the next NAWI test
    /// </summary>
    public class NAWIControlInstrumentPreTestSetupCandidate
    {
        /// <summary>
        /// NominalGrossWeight, MaxCapacity and both units are used to derive the test load in
        /// NAWIControlInstrumentPreTestSetup.Create.
        /// </summary>
        public decimal NominalGrossWeight { get; set; }
        public string ArticleName { get; set; }
        public string ArticleId { get; set; }
        public string MassUnitOfMeasure { get; set; }
        public string DeviceMassUnitOfMeasure { get; set; }
        public decimal MaxCapacity { get; set; }
        /// <summary>
        /// Read only by Validate; Create builds the test load from the nominal weight rather than
        /// from this value.
        /// </summary>
        public NAWITestLoadCandidate TestLoad { get; set; }
    }
}
