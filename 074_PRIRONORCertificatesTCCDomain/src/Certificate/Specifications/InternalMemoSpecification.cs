/*
 * Checks the internal memo of a memo candidate against a maximum of 500 characters and reports the
 * error key when it is longer. A null candidate throws instead of producing a validation error.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Specifications
{
    public class InternalMemoSpecification : ISpecification<MemoCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(MemoCandidate candidate)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            // This limit is a local constant, so it is not shared with other specifications.
            const int internalMemoMaxLength = 500;

            return ValidationStateBuilder.Pure().
                AppendErrors(candidate.InternalMemo.AutoRequireArgument()
                    .NotLongerThan(internalMemoMaxLength, "InernalMemoToLong").Errors);
        }
    }
}
