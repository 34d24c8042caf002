/*
 * Pairs a pre-test's setup with its results, which are a rounded mean value and a standard
 * deviation.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates
{
    /// <summary>
    /// Represents a NAWI pre-test
    /// </summary>
    public class NAWIControlInstrumentPreTestCandidate
    {
        public NAWIControlInstrumentPreTestSetupCandidate Setup { get; set; }
        public NAWIControlInstrumentPreTestResultsCandidate Results { get; set; }
    }
}
