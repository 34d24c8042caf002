/*
 * One weighing range of a conveyor. Capacity must be positive, and the readability d and the
 * optional high-resolution d must both be below capacity. The e value is stored unchecked.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class ConveyorRange
    {
        public ConveyorRange(RangeId rangeId, decimal capacity, decimal dValue, decimal? highResDValue, decimal? eValue)
        {
            RangeId = rangeId;
            Capacity = capacity.RequireArgument(nameof(Capacity)).GreaterThan(0);
            // This check compares against the already validated Capacity, so it must come after
            // that assignment. For example, a capacity of 10 with a d of 10 is rejected.
            DValue = dValue.RequireArgument(nameof(DValue)).LessThan(Capacity, "Readability (d) must be less than capacity");

            // A null high-resolution d skips the check and leaves HighResDValue null.
            if (highResDValue.HasValue)
            {
                HighResDValue = highResDValue.Value.RequireArgument(nameof(HighResDValue)).LessThan(Capacity, "High resolution readability (hi-res d) must be less than capacity");
            }

            EValue = eValue;
        }

        public RangeId RangeId { get; }
        public decimal Capacity { get; }
        public decimal DValue { get; }
        public decimal? HighResDValue { get; }
        public decimal? EValue { get; }

    }
}
