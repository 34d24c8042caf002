/*
 * Reacts to a dynamic repeatability completed notification by loading the MID options, marking
 * their tare value as in use and saving them back. Both steps are skipped when the repository
 * returns no options.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Events.Handlers;

public record DynamicRepeatabilityCompletedHandler : INotificationHandler<DynamicRepeatabilityCompletedEvent>
{
    public DynamicRepeatabilityCompletedHandler(
        IMIDOptionsRepository mIDOptionsRepository)
    {
        // Fails at construction, so Handle never runs without a repository.
        _mIDOptionsRepository = mIDOptionsRepository
            ?? throw new ArgumentNullException(nameof(mIDOptionsRepository));
    }

    /// <summary>
    /// A null notification throws before any repository call; SetTareValueInUse must change the
    /// loaded options before AddOrUpdateAsync stores them.
    /// </summary>
    public async Task Handle(DynamicRepeatabilityCompletedEvent notification, CancellationToken cancellationToken) =>
        await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
            .Bind(_ =>
                _mIDOptionsRepository
                    .GetAsync(cancellationToken))
            .CheckIf(
                mid => mid != null,
                mid => mid.SetTareValueInUse())
            .CheckIf(
                mid => mid != null,
                mid => _mIDOptionsRepository
                    .AddOrUpdateAsync(mid, cancellationToken, true))
            .ConfigureAwait(false);

    /// <summary>
    /// Used for both the load and the save in Handle.
    /// </summary>
    private readonly IMIDOptionsRepository _mIDOptionsRepository;
}
