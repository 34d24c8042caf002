/*
 * Describes one weighing range of a device: its identifier, capacity, d value and an optional e
 * value.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto
{
    public record WeighingRangeDto
    {
        public WeighingRangeId RangeId { get; init; }
        public Numeric Capacity { get; init; }
        public Numeric DValue { get; init; }
        public Numeric? EValue { get; init; }
    }
}
