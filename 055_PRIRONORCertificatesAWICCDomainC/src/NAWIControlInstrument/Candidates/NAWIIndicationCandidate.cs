using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates
{
    /// <summary>
    /// Represents a candidate for NAWIIndication entity
    /// </summary>
    public class NAWIIndicationCandidate : TestIndicationCandidate
    {
        /// <summary>
        /// The value to hold as the confirmed baseline; NAWIIndication.Create does not read it and
        /// always takes resolution from Value.
        /// </summary>
        public RangedNumeric InitialValue { get; set; }

        /// <summary>
        /// Indicates if the value can and use the previous range, default is false
        /// </summary>
        public bool CanUsePreviousRange { get; set; } = false;

        /// <summary>
        /// Indicates if the value can and use the next range, default is false
        /// </summary>
        public bool CanUseNextRange { get; set; } = false;
    }
}
