using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

using System.Collections.Generic;
using MediatR;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects
{
    /// <summary>
    /// Holds a validated remarks text. Instances come only from Create, because the constructor is
    /// private and Value is required and init-only.
    /// </summary>
    public sealed class RemarksObject : ValueObject
    {
        /// <summary>
        /// This limit is shared with Validate; changing it changes which texts Create accepts.
        /// </summary>
        public const int RemarksMaxLength = 500;

        private RemarksObject()
        {
        }

        /// <summary>
        /// Factory method. Creates instance of <see cref="RemarksObject"/> type.
        /// </summary>
        /// <param name="candidate">Candidate instance containing source data for creating new instance.</param>
        internal static Result<RemarksObject, IValidationState> Create(RemarksCandidate candidate) =>
            from _       in Validate(candidate)
            select new RemarksObject
            {
            // The text is stored exactly as given, with no trimming or normalisation.
            Value = candidate.Remarks
            };


        /// <summary>
        /// Gets the value of the object.
        /// </summary>
        public required string Value { get; init; }

        private static Result<Unit, IValidationState> Validate(RemarksCandidate candidate)
        {
            // A null candidate throws. Only an over-length remarks text comes back as a validation
            // error, under the key "RemarksLengthValidationMessage".
            candidate.ThrowIfNull(nameof(candidate));
            return ValidationStateBuilder.Pure()
                .AppendErrors(
                    candidate.Remarks.AutoRequireArgument()
                        .NotLongerThan(RemarksMaxLength, "RemarksLengthValidationMessage").Errors);
        }


        /// <summary>
        /// Equality depends only on Value, so two objects holding the same text compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
