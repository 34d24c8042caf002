/*
 * Mutable input carrying belt speeds and a non-measurable speed unit, read by ConditionEssence's
 * constructor.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates
{
    public class ConditionCandidate
    {
        public decimal? InboundBeltSpeed { get; set; }
        public decimal? OutboundBeltSpeed { get; set; }
        public string NonMeasurableSpeedUnit { get; set; }
    }
}
