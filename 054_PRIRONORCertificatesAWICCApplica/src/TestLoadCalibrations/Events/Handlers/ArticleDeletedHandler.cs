/*
 * Reacts to an article being deleted by removing that article's test load calibrations through the
 * repository, then dispatching an application event that carries the same article id. Both
 * dependencies are required by the constructor, and Handle runs its two steps in order on a
 * builder started from the notification.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Events.Handlers;

public sealed record ArticleDeletedHandler : INotificationHandler<ArticleDeletedEvent>
{
    private readonly IApplicationEventDispatcher _applicationEventDispatcher;
    private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;

    public ArticleDeletedHandler(IApplicationEventDispatcher applicationEventDispatcher, ITestLoadCalibrationRepository testLoadCalibrationRepository)
    {
        _applicationEventDispatcher = applicationEventDispatcher ?? throw new ArgumentNullException(nameof(applicationEventDispatcher));
        _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
    }

    /// <summary>
    /// A null notification throws before the repository is touched. The removal is awaited before
    /// the deleted event is built and dispatched, so listeners hear of the deletion only after the
    /// repository call has completed.
    /// </summary>
    public async Task Handle(ArticleDeletedEvent notification, CancellationToken cancellationToken)
        => await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
                                       .Tap(async () => await _testLoadCalibrationRepository.RemoveAsync(notification.articleId, cancellationToken))
                                       .Tap(_ => _applicationEventDispatcher.Dispatch(new TestLoadCalibrationDeleted(notification.articleId)))
                                       .ConfigureAwait(false);
}
