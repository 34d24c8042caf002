/*
 * Marks static eccentricity audit events, exposing the StaticTestId of each event's test.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events
{
    public interface IStaticEccentricityAuditEvent
    {
        StaticTestId TestId { get; }
    }
}
