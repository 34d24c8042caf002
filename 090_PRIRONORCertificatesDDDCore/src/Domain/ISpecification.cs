/*
 * Declares a one-candidate rule check that returns Unit on success or an IValidationState on
 * failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    public interface ISpecification<in T>
    {
        Result<Unit, IValidationState> IsSatisfiedBy(T candidate);
    }
}
