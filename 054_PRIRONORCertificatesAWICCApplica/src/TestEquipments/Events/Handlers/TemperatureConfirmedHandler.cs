/*
 * When an ambient temperature is confirmed, this loads the additional equipment set, marks its
 * thermometer as in use and writes the set back through the same repository. The event's content
 * is never read; only its arrival matters.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Events;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Events.Handlers;

public record TemperatureConfirmedHandler : INotificationHandler<TemperatureConfirmedEvent>
{
    private readonly IAdditionalEquipmentSetRepository _additionalEquipmentSetRepository;
    public TemperatureConfirmedHandler(IAdditionalEquipmentSetRepository additionalEquipmentSetRepository) => _additionalEquipmentSetRepository = additionalEquipmentSetRepository ?? throw new ArgumentNullException(nameof(additionalEquipmentSetRepository));

    /// <summary>
    /// The lambdas ignore the event after the null guard. Both steps are skipped when no set is
    /// stored, and marking must come before AddOrUpdateAsync, or the stored set would miss the
    /// thermometer flag.
    /// </summary>
    public async Task Handle(TemperatureConfirmedEvent notification, CancellationToken cancellationToken)
        => await Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
        .Bind(_ => _additionalEquipmentSetRepository.GetAsync(cancellationToken))
        .CheckIf(eq => eq != null, eq => eq.SetThermometerIsInUse())
        .CheckIf(eq => eq != null, eq => _additionalEquipmentSetRepository.AddOrUpdateAsync(eq, cancellationToken))
        .ConfigureAwait(false);
}
