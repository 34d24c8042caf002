/*
 * Holds five test-condition flags in an immutable value object that can only be built from a
 * candidate that passes validation through a specification factory. Create runs the same check as
 * Validate, and on success maps the validated candidate into a new instance by copying its flags.
 * On failure the validation state is passed back unchanged and no object is made. Equality is
 * based on the five flag values, compared in order.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests
{
    public class BasicTestConditionsObject : ValueObject
    {
        public bool SkipAsFound { get; }
        public bool SkipAsLeft { get; }
        public bool MalfunctioningDevice { get; }
        public bool AdjustmentsMade { get; }
        public bool UsePercentError { get; }


        private BasicTestConditionsObject(BasicTestConditionsCandidate candidate)
        {
            SkipAsFound = candidate.SkipAsFound;
            SkipAsLeft = candidate.SkipAsLeft;
            MalfunctioningDevice = candidate.MalfunctioningDevice;
            AdjustmentsMade = candidate.AdjustmentsMade;
            UsePercentError = candidate.UsePercentError;
        }

        /// <summary>
        /// Null arguments throw instead of returning a failed result, so a missing input is an
        /// exception while a broken rule is a Result failure. The factory is checked before the
        /// candidate.
        /// </summary>
        internal static Result<BasicTestConditionsCandidate, IValidationState> ValidateSelf(BasicTestConditionsCandidate candidate, ISpecificationFactory specificationFactory)
        {
            if (specificationFactory is null)
                throw new ArgumentNullException(nameof(specificationFactory));

            if(candidate is null)
                throw new ArgumentNullException(nameof(candidate));

            return specificationFactory.IsSatisfiedByWithResult(candidate);
        }

        /// <summary>
        /// Runs the check without building an object and returns the same candidate on success.
        /// </summary>
        public static Result<BasicTestConditionsCandidate, IValidationState> Validate(BasicTestConditionsCandidate candidate, ISpecificationFactory specificationFactory)
        {
            return ValidateSelf(candidate, specificationFactory);
        }

        public static Result<BasicTestConditionsObject, IValidationState> Create(BasicTestConditionsCandidate candidate, ISpecificationFactory specificationFactory)
        {
            // Map calls the private constructor only when validation succeeds.
            return ValidateSelf(candidate, specificationFactory)
                    .Map(c => new BasicTestConditionsObject(c));
        }

        /// <summary>
        /// Two instances with equal flags in this order count as equal, whatever their references.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return SkipAsFound;
            yield return SkipAsLeft;
            yield return MalfunctioningDevice;
            yield return AdjustmentsMade;
            yield return UsePercentError;
        }
    }
}
