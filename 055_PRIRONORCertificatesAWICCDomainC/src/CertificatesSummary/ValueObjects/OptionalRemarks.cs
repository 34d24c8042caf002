/*
 * Wraps the three ambient-condition flags of an OptionalRemarksCandidate in a read-only value
 * object, copying them once in the private constructor so later changes to the candidate do not
 * reach it. Create is the way in from outside the class: it throws ArgumentNullException for a
 * null candidate and otherwise adds no checks before building the object.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValueObjects
{
    public class OptionalRemarks : ValueObject
    {
        public bool AmbientConditionNone { get; }
        public bool AmbientConditionAirDrafts { get; }
        public bool AmbientConditionUnstableStructure { get; }
        
        private OptionalRemarks() { }

        private OptionalRemarks(OptionalRemarksCandidate optionalRemarksCandidate)
        {
            AmbientConditionNone = optionalRemarksCandidate.AmbientConditionNone;
            AmbientConditionAirDrafts = optionalRemarksCandidate.AmbientConditionAirDrafts;
            AmbientConditionUnstableStructure = optionalRemarksCandidate.AmbientConditionUnstableStructure;
        }

        /// <summary>
        /// The null check throws while the argument is being evaluated, before any Result exists,
        /// so a null candidate never comes back as a validation failure.
        /// </summary>
        public static Result<OptionalRemarks, IValidationState> Create(
                    OptionalRemarksCandidate optionalRemarksCandidate) =>
            ValidationStateBuilder.Pure(optionalRemarksCandidate ??
                                        throw new ArgumentNullException(nameof(optionalRemarksCandidate)))
                .Map(cand => new OptionalRemarks(cand));

        /// <summary>
        /// Two instances are equal when all three flags match, compared in this order.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return AmbientConditionNone;
            yield return AmbientConditionAirDrafts;
            yield return AmbientConditionUnstableStructure;
        }
    }
}
