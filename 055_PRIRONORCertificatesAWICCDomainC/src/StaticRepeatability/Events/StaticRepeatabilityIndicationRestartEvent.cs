/*
 * Domain event that records a restart of static repeatability indications for one test. It carries
 * the reset indication data, the test id and the audit reason, and it is marked as a static
 * repeatability audit event. The constructor fills the three init-only properties. Deconstruct
 * returns them in the same order as the constructor takes them.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using System.Collections.Generic;
using Audit.ValueObjects;
using Common.Events;
using DDD.Core.Domain.Base;
using ValueObjects;

public record StaticRepeatabilityIndicationRestartEvent : DomainEvent, IStaticRepeatabilityAuditEvent
{
    public StaticRepeatabilityIndicationRestartEvent (IEnumerable<ResetIndicationData> Indications,
                                                      StaticRepeatabilityTestId      TestId,
                                                      AuditReason                    Reason)

    {
        this.Indications = Indications;
        this.TestId      = TestId;
        this.Reason      = Reason;
    }

    public IEnumerable<ResetIndicationData> Indications { get; init; }
    public StaticRepeatabilityTestId        TestId      { get; init; }
    public AuditReason                      Reason      { get; init; }

    public void Deconstruct (out IEnumerable<ResetIndicationData> Indications,
                             out StaticRepeatabilityTestId        TestId,
                             out AuditReason                      Reason)
    {
        Indications = this.Indications;
        TestId      = this.TestId;
        Reason      = this.Reason;
    }
}
