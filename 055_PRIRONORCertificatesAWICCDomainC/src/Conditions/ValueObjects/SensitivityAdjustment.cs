using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

using static CSharpFunctionalExtensions.ResultExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects
{
    /// <summary>
    /// Represents a sensitivity adjustment with external status and weight note,
    /// encapsulating the rules and validations for applying a sensitivity adjustment within the domain context of conditions.
    /// </summary>
    public sealed class SensitivityAdjustment : ValueObject
    {
        
        /// <summary>
        /// Indicates whether the sensitivity adjustment is external, meaning applied outside of the standard context or parameters.
        /// </summary>
        public bool External { get; }

        /// <summary>
        /// Provides a note describing the weight of the sensitivity adjustment, typically used for additional comments or criteria.
        /// </summary>
        public string WeightNote { get; }
        
        /// <summary>
        /// Only reached through Create, so the candidate has already passed Validate and is
        /// non-null here.
        /// </summary>
        private SensitivityAdjustment(SensitivityAdjustmentCandidate candidate)
        {
            External = candidate.External;
            // A non-external adjustment always stores an empty note, so a stale note on the
            // candidate can never change equality.
            WeightNote = candidate.External 
                ? candidate.WeightNote
                : string.Empty;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SensitivityAdjustment"/> class using the provided sensitivity adjustment candidate.
        /// Validates the provided candidate against the required business rules before instantiation.
        /// </summary>
        /// <param name="candidate">The candidate object containing the data to be validated and used for creating the sensitivity adjustment.</param>
        /// <returns>Returns a result containing the validated <see cref="SensitivityAdjustment"/> instance or validation errors.</returns>
        public static Result<SensitivityAdjustment, IValidationState> Create(
            SensitivityAdjustmentCandidate candidate) 
            => Validate(candidate).Map(x => new SensitivityAdjustment(x));

        /// <summary>
        /// A null candidate throws rather than returning a failed result. The External check always
        /// runs and only asks for the candidate: External is a plain flag, so either value is an
        /// answer and an internal (non-external) adjustment is accepted. The 30-character note
        /// limit is added only when External is true, so a 31-character note fails only for
        /// external adjustments.
        /// </summary>
        private static Result<SensitivityAdjustmentCandidate, IValidationState> Validate(
            SensitivityAdjustmentCandidate candidate)
            => Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Bind(a => ValidationStateBuilder.AppendErrorsIf(
                    ValidationStateBuilder.AppendErrors(
                            Pure(a),
                            a.RequireArgument(nameof(a.External))
                                .Must(x => x != null, string.Empty, SensitivityAdjustingErrors.ExternalRequiredErrorCode)
                                .Errors),
                    a.External,
                    a.WeightNote.RequireArgument(nameof(a.WeightNote))
                        .NotLongerThan(30, SensitivityAdjustingErrors.ExternalWeightNoteMaxCharsErrorCode)
                        .Errors));

        /// <inheritdoc />
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // External and WeightNote together define equality; two non-external instances always
            // compare equal because both notes are empty.
            yield return External;
            yield return WeightNote;
        }
    }
}
