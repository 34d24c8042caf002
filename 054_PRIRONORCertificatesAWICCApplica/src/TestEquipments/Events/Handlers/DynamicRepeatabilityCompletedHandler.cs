/*
 * When a dynamic repeatability run completes, this loads the additional equipment set, marks its
 * tachometer as in use and saves the set back. The event is only a trigger: it is null-checked and
 * then discarded.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Events.Handlers;

public record DynamicRepeatabilityCompletedHandler : INotificationHandler<DynamicRepeatabilityCompletedEvent>
{
    private readonly IAdditionalEquipmentSetRepository _additionalEquipmentSetRepository;
    public DynamicRepeatabilityCompletedHandler(IAdditionalEquipmentSetRepository additionalEquipmentSetRepository) => _additionalEquipmentSetRepository = additionalEquipmentSetRepository ?? throw new ArgumentNullException(nameof(additionalEquipmentSetRepository));

    /// <summary>
    /// Both CheckIf steps run only when GetAsync returned a set, so a missing set is left
    /// untouched. The flag is set before AddOrUpdateAsync so that the saved set carries it.
    /// </summary>
    public async Task Handle(DynamicRepeatabilityCompletedEvent notification, CancellationToken cancellationToken) 
        => await Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
        .Bind(_ => _additionalEquipmentSetRepository.GetAsync(cancellationToken))
        .CheckIf(eq => eq != null, eq => eq.SetTachometerIsInUse())
        .CheckIf(eq => eq != null, eq => _additionalEquipmentSetRepository.AddOrUpdateAsync(eq, cancellationToken))
        .ConfigureAwait(false); 
}
