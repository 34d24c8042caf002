namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates
{
    /// <summary>
    /// Represents a NAWI pre-test results
    /// </summary>
    public class NAWIControlInstrumentPreTestResultsCandidate
    {
        /// <summary>
        /// Holds results of the pre-test as given by the caller; nothing here checks or computes
        /// them.
        /// </summary>
        public decimal RoundedMeanValue{ get; set; }
        public decimal StandardDeviation { get; set; }
    }
}
