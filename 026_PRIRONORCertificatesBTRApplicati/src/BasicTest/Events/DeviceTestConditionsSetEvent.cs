/*
 * An application event record carrying a device id and five test-condition flags, named like the
 * flags the conditions query handler reads from TestConditions.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Events
{
    public record DeviceTestConditionsSetEvent : IApplicationEvent
    {
        public DeviceId DeviceId { get; init; }

        public bool SkipAsFound { get; init; }

        public bool SkipAsLeft { get; init; }

        public bool MalfunctioningDevice { get; init; }

        public bool AdjustmentsMade { get; init; }

        public bool UsePercentError { get; init; }
    }
}
