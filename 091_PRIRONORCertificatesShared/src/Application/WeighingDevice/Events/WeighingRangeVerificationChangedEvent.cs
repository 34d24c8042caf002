/*
 * Application event that names a weighing range by its identifier and carries its verification
 * value, which is nullable and may be absent.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events
{
    public record WeighingRangeVerificationChangedEvent : IApplicationEvent
    {
        public WeighingRangeId RangeId { get; init; }
        public Numeric? Verification { get; init; }
    }
}
