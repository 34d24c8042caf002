/*
 * Marks static repeatability audit events. Each exposes the StaticRepeatabilityTestId of its test,
 * not a StaticTestId.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events
{
    public interface IStaticRepeatabilityAuditEvent
    {
        StaticRepeatabilityTestId TestId { get; }
    }
}
