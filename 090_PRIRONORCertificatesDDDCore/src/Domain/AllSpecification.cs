using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Domain;

/// <summary>
///     Represents a specification that is satisfied if all of the specified specifications are satisfied.
/// </summary>
/// <typeparam name="T">The type of the object being evaluated.</typeparam>
public class AllSpecification<T> : ISpecification<T>
{
    private readonly ISpecification<T>[] _specifications;

    public AllSpecification(ISpecification<T>[] specifications)
    {
        _specifications = specifications;
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(T candidate)
    {
        // A null array counts as no rules, which is satisfied.
        if (_specifications is null)
            return ValidationStateBuilder.Pure();
        // Every specification is evaluated, so the result gathers validation errors from all
        // failures instead of stopping at the first one.
        return _specifications
            .Select(x => x.IsSatisfiedBy(candidate))
            .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<Unit>>())
            .Map(ValidationStateBuilder.Ignore);
    }
}

/// <summary>
///     Represents a specification that is satisfied if all of the specified specifications are satisfied.
/// </summary>
/// <typeparam name="TTarget">The type of the target object.</typeparam>
/// <typeparam name="TCandidate">The type of the candidate object.</typeparam>
public class AllSpecification<TTarget, TCandidate> : ISpecification<TTarget, TCandidate>
{
    private readonly ISpecification<TTarget, TCandidate>[] _specifications;

    public AllSpecification(ISpecification<TTarget, TCandidate>[] specifications)
    {
        _specifications = specifications;
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(TTarget target, TCandidate candidate)
    {
        // A null array counts as no rules, which is satisfied.
        if (_specifications is null)
            return ValidationStateBuilder.Pure();
        // Every specification is evaluated with the same target and candidate, and their errors
        // are gathered into a single result.
        return _specifications
            .Select(x => x.IsSatisfiedBy(target, candidate))
            .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<Unit>>())
            .Map(ValidationStateBuilder.Ignore);
    }
}
