/*
 * Marks SEOI audit events, exposing the StaticTestId of each event's test.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Events
{
    public interface ISEOIAuditEvent
    {
        StaticTestId TestId { get; }
    }
}
