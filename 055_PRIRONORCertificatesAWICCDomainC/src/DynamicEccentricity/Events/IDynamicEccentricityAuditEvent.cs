/*
 * Marks dynamic eccentricity audit events, exposing the CertificateTestId of each event's test.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events
{
    public interface IDynamicEccentricityAuditEvent
    {
        CertificateTestId TestId { get; }
    }
}
