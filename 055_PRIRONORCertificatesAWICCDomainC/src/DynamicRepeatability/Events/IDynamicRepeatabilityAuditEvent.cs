/*
 * Marks dynamic repeatability audit events, exposing the CertificateTestId of each event's test.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events
{
    public interface IDynamicRepeatabilityAuditEvent
    {
        CertificateTestId TestId { get; }
    }
}
