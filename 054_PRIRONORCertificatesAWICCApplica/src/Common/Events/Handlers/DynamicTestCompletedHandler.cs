/*
 * On each dynamic-test-completed notification, loads the dynamic test load from the repository
 * and, when one comes back, records the event's article and stage on it through
 * UpdateDynamicTestList.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Events.Handlers;


public record DynamicTestCompletedHandler : INotificationHandler<DynamicTestCompletedEvent>
{
    private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;

    /// <summary>
    /// A null repository is rejected here, so Handle never runs without one.
    /// </summary>
    public DynamicTestCompletedHandler(IDynamicTestLoadRepository dynamicTestLoadRepository) =>
        _dynamicTestLoadRepository = dynamicTestLoadRepository ??
                                     throw new ArgumentNullException(nameof(dynamicTestLoadRepository));



    public async Task Handle(DynamicTestCompletedEvent notification, CancellationToken cancellationToken)
    {
        // CheckIf skips the update when the loaded value is null, and ConfigureAwait(false) lets
        // the continuation resume off the captured context.
        await _dynamicTestLoadRepository
            .GetAsync(cancellationToken)
            .CheckIf(dtl => dtl != null,
                dtl => dtl!.UpdateDynamicTestList(notification.ArticleId, notification.Stage))
            .ConfigureAwait(false);
    }
}
