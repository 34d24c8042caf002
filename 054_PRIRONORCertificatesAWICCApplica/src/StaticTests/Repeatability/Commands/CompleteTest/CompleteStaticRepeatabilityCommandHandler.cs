/*
 * Completes a static repeatability test by building its id from the command's state and range
 * number, loading it, marking it complete, saving it, then dispatching and clearing its domain
 * events. Each step runs only when the one before succeeded, so a failed id conversion, a missing
 * test or a failed save ends the chain with that failure. A successful run returns no value.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.Result;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.CompleteTest;

/// <inheritdoc />
public class CompleteStaticRepeatabilityCommandHandler : IRequestHandler<CompleteStaticRepeatabilityCommand, Result<Unit, IValidationState>>
{
    private readonly IStaticRepeatabilityRepository _repository;
    private readonly IDomainEventDispatcher _domainEventDispatcher;
    /// <inheritdoc />
    public CompleteStaticRepeatabilityCommandHandler(IStaticRepeatabilityRepository repository, IDomainEventDispatcher domainEventDispatcher)
    {
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
    }

    /// <inheritdoc />
    public Task<Result<Unit, IValidationState>> Handle(CompleteStaticRepeatabilityCommand request, CancellationToken cancellationToken)
    {
        // A null request throws instead of returning a failed result.
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Events are dispatched only after the save succeeds, one after another in their stored
        // order, and are cleared only after all have been dispatched; a failed save leaves them on
        // the aggregate.
        return request.State.ToStaticRepeatabilityTestId(request.RangeNo)
            .Bind(id => _repository.GetAsync(id, cancellationToken))
            .EnsureNotNull(Zero().Error)
            .Tap(x => x.Complete())
            .Check(x => _repository.AddOrUpdateElementAsync(x, cancellationToken))
            .Tap(async seoi => { foreach (var de in seoi.DomainEvents) await _domainEventDispatcher.DispatchAsync(de, cancellationToken).ConfigureAwait(false); })
            .Tap(seoi => seoi.ClearDomainEvents())
            .AsUnit();
    }
}
