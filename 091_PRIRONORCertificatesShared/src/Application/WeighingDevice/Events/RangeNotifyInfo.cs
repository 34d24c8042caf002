/*
 * Holds a range's capacity, d value and optional e value, with no range identifier.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events
{
    public record RangeNotifyInfo
    {
        public Numeric Capacity { get; init; }
        public Numeric DValue { get; init; }
        public Numeric? EValue { get; init; }
    }
}
