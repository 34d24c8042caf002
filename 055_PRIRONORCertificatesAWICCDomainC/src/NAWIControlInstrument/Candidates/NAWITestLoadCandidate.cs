using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates
{
    /// <summary>
    /// Encapsulates a NAWI's Test Load details that can be used to update the Test Load value in a <see cref="NAWITestLoad">NAWITestLoad</see>
    /// </summary>
    public class NAWITestLoadCandidate
    {
        /// <summary>
        /// The test load value
        /// </summary>
        public RangedNumeric TestLoad { get; set; }

        /// <summary>
        /// An array of weights used to compose the test load value
        /// </summary>
        public WeightId[] UsedWeights { get; set; }
    }
}
