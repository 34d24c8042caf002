/*
 * Wraps a specification handed out by a specification factory so that disposing the wrapper gives
 * it back to that factory, while evaluation is forwarded unchanged. Two variants cover
 * single-candidate and target-plus-candidate specifications, and both follow the same lifecycle
 * rules.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Domain;

internal class DisposableSpecification<T> : IDisposableSpecification<T>
{
    private readonly ISpecificationFactory  _factory;

    /// <summary>
    /// Set to null once the specification is released, so this null also serves as the disposed
    /// flag.
    /// </summary>
    private ISpecification<T>? _specification;

    public DisposableSpecification(
        ISpecificationFactory factory,
        ISpecification<T> specification)
    {
        _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        _specification = specification ?? throw new ArgumentNullException(nameof(specification));
    }

    /// <summary>
    /// Dispose can be called repeatedly: only the first call releases the specification, and later
    /// calls find the field null and return.
    /// </summary>
    public void Dispose()
    {
        if (_specification is null)
            return;
        _factory.ReleaseSpecification(_specification);
        // Clearing the field after release stops a second Dispose from releasing the same instance
        // twice.
        _specification = null;
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(T candidate)
    {
        // Valid only before Dispose, because afterwards the field is null and this call throws
        // NullReferenceException.
        return _specification!.IsSatisfiedBy(candidate);
    }
}

internal class DisposableSpecification<TTarget, TCandidate> : IDisposableSpecification<TTarget, TCandidate>
{
    private readonly ISpecificationFactory  _factory;

    private ISpecification<TTarget, TCandidate>? _specification;

    public DisposableSpecification(
        ISpecificationFactory factory,
        ISpecification<TTarget, TCandidate> specification)
    {
        _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        _specification = specification ?? throw new ArgumentNullException(nameof(specification));
    }

    public void Dispose()
    {
        if (_specification is null)
            return;
        _factory.ReleaseSpecification(_specification);
        _specification = null;
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(TTarget target, TCandidate candidate)
    {
        // Same rule as the single-argument variant: this cannot be used after Dispose.
        return _specification!.IsSatisfiedBy(target, candidate);
    }
}
