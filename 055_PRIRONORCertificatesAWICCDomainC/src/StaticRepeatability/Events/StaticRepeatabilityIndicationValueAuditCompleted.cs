/*
 * Audit event that ties a completed indication value audit to a static repeatability test. The
 * base record copy constructor takes over the members of the given audit, and the same object is
 * also kept in Base. The two-argument constructor leaves Method at its default, and the
 * three-argument one chains to it before setting Method. Deconstruct yields only TestId and Base,
 * not Method.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using Audit.Events;
using ValueObjects;

public record StaticRepeatabilityIndicationValueAuditCompleted : IndicationValueAuditCompleted, IStaticRepeatabilityAuditEvent
{
    public StaticRepeatabilityIndicationValueAuditCompleted (StaticRepeatabilityTestId TestId, IndicationValueAuditCompleted Base) : base (Base)
    {
        this.TestId = TestId;
        this.Base   = Base;
    }

    /// <summary>
    /// The form that also names how the readings were collected.
    /// </summary>
    public StaticRepeatabilityIndicationValueAuditCompleted (StaticRepeatabilityTestId TestId, MethodSelections.ValueObjects.IndicationCollectMethod Method,
                                                             IndicationValueAuditCompleted Base) : this (TestId, Base) => this.Method = Method;

    public MethodSelections.ValueObjects.IndicationCollectMethod Method { get; init; }

    public StaticRepeatabilityTestId     TestId { get; init; }
    public IndicationValueAuditCompleted Base   { get; init; }

    public void Deconstruct (out StaticRepeatabilityTestId TestId, out IndicationValueAuditCompleted Base)
    {
        TestId = this.TestId;
        Base   = this.Base;
    }
}
