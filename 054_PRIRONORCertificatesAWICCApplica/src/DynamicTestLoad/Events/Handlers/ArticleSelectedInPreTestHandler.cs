/*
 * Marks an article in the dynamic test load when that article is selected in the NAWI pre-test.
 * Handle throws ArgumentNullException for a null event before touching storage. It then loads the
 * dynamic test load, passes it the event's ArticleId and NominalGrossWeight, and saves it. Each
 * step is a Check, so a failed load or a rejected selection ends the chain before the save. The
 * final state is awaited but not returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Events.Handlers;

/// <summary>Обработчик события: в предварительном тесте НАВИ выбран артикул - отмечаем его в ДТН</summary>
public record ArticleSelectedInPreTestHandler : INotificationHandler<ArticleSelectedInPreTestEvent>
{
    /// <summary>
    /// The dynamic test load is read from this repository and saved back to it after the article is
    /// marked.
    /// </summary>
    private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;
    private readonly ITypeMapper _typeMapper;

    public ArticleSelectedInPreTestHandler(IDynamicTestLoadRepository dynamicTestLoadRepository, ITypeMapper typeMapper)
    {
        // Null dependencies fail here rather than later inside Handle.
        _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    /// <summary>
    /// Handles a notification.
    /// </summary>
    /// <param name="notification">The notification.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Задача: Выполнение Обработчика запроса Асинхронно</returns>
    public async Task Handle(ArticleSelectedInPreTestEvent notification, CancellationToken cancellationToken) =>
        await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
            .Map(_ => _dynamicTestLoadRepository.GetAsync(cancellationToken)
                .Check(dtl => dtl.SetArticleSelectedInNAWIpreTest(notification.ArticleId, notification.NominalGrossWeight))
                .Check(dtl => _dynamicTestLoadRepository.AddOrUpdateAsync(dtl, cancellationToken, true, false))).ConfigureAwait(false);
}
