/*
 * Guards changes to an indication's value once it has been confirmed. A changed value is refused
 * and an audit is requested instead, and it can then be written only through the audited path with
 * a reason. Both paths end in the base indication's own setter, reached through UnauditedSetValue.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

using IndicationValueAuditRequested = PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events.IndicationValueAuditRequested;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects
{
    public class AwiccAuditedIndication : AwiccIndication
    {
        private protected AwiccAuditedIndication() { }

        private protected AwiccAuditedIndication(AwiccIndication indication) : base(indication) { }

        internal static AwiccAuditedIndication Create(AwiccIndication indication) =>
            new AwiccAuditedIndication(indication);

        /// <summary>
        /// Sealed so subclasses cannot skip the audit check; they can change how the value is
        /// stored by overriding UnauditedSetValue instead.
        /// </summary>
        internal sealed override Result<Unit, IValidationState> SetValue(RangedNumeric value, bool confirmValue = true)
        {
            // The audit applies only when the indication is already confirmed, the caller wants it
            // confirmed again, and the new value differs in rounded value or precision. In that
            // case the value stays as it is, an IndicationValueAuditRequested event is added, and
            // an error is returned.
            return (Confirmed && confirmValue && (Value.RoundedValue != value.RoundedValue || Value.Precision != value.Precision))
                   ? ValidationStateBuilder.Pure()
                       .Tap(() => AddDomainEvent(new IndicationValueAuditRequested(Id, value)))
                       .AppendError(AuditErrors.IndicationValueAuditRequired(nameof(AwiccAuditedIndication)))
                   : UnauditedSetValue(value, confirmValue);
        }

        protected virtual Result<Unit, IValidationState> UnauditedSetValue(RangedNumeric value, bool confirmValue) => 
            base.SetValue(value, confirmValue);

        /// <summary>
        /// The completed-audit event is added before the set runs, so it records the value held
        /// before the change together with the reason; an unconfirmed indication adds no event.
        /// </summary>
        internal Result<Unit, IValidationState> SetAuditedValue(
            RangedNumeric value,
            AuditReason reason,
            bool confirmValue = true) =>
            ValidationStateBuilder.Pure()
                .TapIf(Confirmed, () => AddDomainEvent(new IndicationValueAuditCompleted(Position, Value, reason, Timestamp)))
                .Bind(_ => UnauditedSetValue(value, confirmValue));
    }
}
