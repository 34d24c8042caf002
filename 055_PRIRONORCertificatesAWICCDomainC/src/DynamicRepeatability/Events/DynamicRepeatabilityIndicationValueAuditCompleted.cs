/*
 * Audit event that adds a test id to a base indication value audit and marks it as a dynamic
 * repeatability audit event.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;

public sealed record DynamicRepeatabilityIndicationValueAuditCompleted : IndicationValueAuditCompleted, IDynamicRepeatabilityAuditEvent
{
    /// <summary>
    /// The base data goes through the record copy constructor and is also kept whole in Base.
    /// </summary>
    public DynamicRepeatabilityIndicationValueAuditCompleted(CertificateTestId TestId, IndicationValueAuditCompleted Base) : base(Base)
    {
        this.TestId = TestId;
        this.Base = Base;
    }

    public CertificateTestId TestId { get; init; }
    public IndicationValueAuditCompleted Base { get; init; }

    /// <summary>
    /// Allows positional deconstruction such as var (id, audit) = evt.
    /// </summary>
    public void Deconstruct(out CertificateTestId TestId, out IndicationValueAuditCompleted Base)
    {
        TestId = this.TestId;
        Base = this.Base;
    }
}
