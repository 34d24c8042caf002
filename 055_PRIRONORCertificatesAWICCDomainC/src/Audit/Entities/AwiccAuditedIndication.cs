/*
 * Guards the value of an indication once it is confirmed. SetValue refuses to change a confirmed
 * value: it raises IndicationValueAuditRequested and returns an audit-required error instead of
 * writing. SetAuditedValue is the route that then applies the change with an AuditReason, and it
 * raises IndicationValueAuditCompleted when the indication was confirmed. Both paths that write
 * end in UnauditedSetValue.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Entities
{
    public class AwiccAuditedIndication : AwiccIndication
    {
        private protected AwiccAuditedIndication()
        {
        }

        private protected AwiccAuditedIndication(AwiccIndication indication)
            : base(indication)
        {
        }

        internal static AwiccAuditedIndication Create(AwiccIndication indication)
            => new(indication);

        internal sealed override Result<Unit, IValidationState> SetValue(RangedNumeric value, RangeList ranges, bool confirmValue = true)
        {
            // Only a change to the rounded value or the precision counts. For a confirmed 12.5 at
            // precision 1, setting 12.5 at precision 1 passes on, while 12.6 is blocked. Passing
            // confirmValue false also skips this check.
            if (Confirmed && confirmValue && (Value.RoundedValue != value.RoundedValue || Value.Precision != value.Precision))
            {
                return ValidationStateBuilder.Pure()
                    .Tap(() => AddDomainEvent(new IndicationValueAuditRequested(Id, value)))
                    .AppendError(AuditErrors.IndicationValueAuditRequired(nameof(AwiccAuditedIndication)));
            }

            return UnauditedSetValue(value, ranges, confirmValue);
        }

        /// <summary>
        /// Calls base.SetValue directly, so it skips the audit check in the sealed override above.
        /// </summary>
        protected virtual Result<Unit, IValidationState> UnauditedSetValue(RangedNumeric value, RangeList ranges, bool confirmValue)
            => base.SetValue(value, ranges, confirmValue);

        internal Result<Unit, IValidationState> SetAuditedValue(RangedNumeric value, RangeList ranges, AuditReason reason, bool confirmValue = true)
            => ValidationStateBuilder.Pure()
                .TapIf(
                    Confirmed,
                    () => AddDomainEvent(new IndicationValueAuditCompleted(Position, Value, reason, Timestamp)))
                .Bind(_ => UnauditedSetValue(value, ranges, confirmValue));
    }
}
