/*
 * Declares a rule that checks a candidate against a target and reports failure through the
 * Result's IValidationState side.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    public interface ISpecification<in TTarget, in TCandidate>
    {
        Result<Unit, IValidationState> IsSatisfiedBy(TTarget target, TCandidate candidate);
    }
}
