using System;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates
{
    /// <summary>
    /// The belt conditions the technician sets for a stage. With speeds in speed units the inbound belt speed is
    /// required (and the outbound one on a bidirectional device), each speed above zero with at most one decimal
    /// place; with speeds not in speed units the non-measurable speed unit is required instead. The conditions of
    /// the Final stage are those of As Left and are not checked again.
    /// </summary>
    public sealed class Condition : ConditionEssence
    {
        private const int BeltSpeedDecimalPlaces = 1;

        private Condition(CertificateStage stage, ConditionCandidate candidate) : base(stage, candidate)
        {
        }

        /// <param name="isCheckweigher">The device's kind; the rules are the same for both kinds.</param>
        public static Result<ConditionEssence, IValidationState> Create(CertificateStage stage, ConditionCandidate candidate,
            bool isCheckweigher, bool isBidirectional, bool configuredSpeedNotInSpeedUnits)
        {
            if (stage == null) throw new ArgumentNullException(nameof(stage));
            return Validate(candidate, isCheckweigher, isBidirectional, stage == CertificateStage.Final, configuredSpeedNotInSpeedUnits)
                .Map(() => (ConditionEssence)new Condition(stage, candidate));
        }

        public static Result<Unit, IValidationState> Validate(ConditionCandidate candidate, bool isCheckweigher,
            bool isBidirectional, bool isFinalStage, bool configuredSpeedNotInSpeedUnits)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (isFinalStage) return ValidationStateBuilder.Pure();

            if (configuredSpeedNotInSpeedUnits)
                return ValidationStateBuilder.Pure().AppendErrors(candidate.NonMeasurableSpeedUnit
                    .RequireArgument(nameof(NonMeasurableSpeedUnit))
                    .Must(x => !string.IsNullOrWhiteSpace(x), message: null, errorCode: ConditionsValidationMessages.BeltSpeedRequired).Errors);

            return ValidationStateBuilder.Pure()
                .AppendErrors(BeltSpeedErrors(candidate.InboundBeltSpeed, nameof(InboundBeltSpeed), true))
                .AppendErrors(BeltSpeedErrors(candidate.OutboundBeltSpeed, nameof(OutboundBeltSpeed), isBidirectional));
        }

        private static System.Collections.Generic.IEnumerable<ValidationError> BeltSpeedErrors(decimal? speed, string propertyName, bool required)
        {
            if (!speed.HasValue)
                return required
                    ? speed.RequireArgument(propertyName).Must(x => x.HasValue, message: null, errorCode: ConditionsValidationMessages.BeltSpeedRequired).Errors
                    : Array.Empty<ValidationError>();

            return speed.Value.RequireArgument(propertyName, false)
                .Must(x => x > 0, message: null, errorCode: ConditionsValidationMessages.BeltSpeedGreaterThanZeroValueCode)
                .Must(x => decimal.Round(x, BeltSpeedDecimalPlaces) == x, message: null, errorCode: ConditionsValidationMessages.BeltSpeedDecimalPlaceCode)
                .Errors;
        }
    }
}
