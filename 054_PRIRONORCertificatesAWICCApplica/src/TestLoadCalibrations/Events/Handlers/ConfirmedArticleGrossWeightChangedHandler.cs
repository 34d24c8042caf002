/*
 * Clears every stored test load calibration whenever a confirmed article's gross weight changes,
 * by calling the repository's remove-all operation. Unlike the article-deleted path, no follow-up
 * application event is dispatched.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Events.Handlers;

public record ConfirmedArticleGrossWeightChangedHandler : INotificationHandler<ConfirmedArticleGrossWeightChangedEvent>
{
    private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;

    public ConfirmedArticleGrossWeightChangedHandler(ITestLoadCalibrationRepository testLoadCalibrationRepository)
    {
        _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
    }

    /// <summary>
    /// Only the null check reads the notification, and the removal is not limited to the article
    /// whose weight changed: calibrations for all articles are dropped.
    /// </summary>
    public async Task Handle(ConfirmedArticleGrossWeightChangedEvent notification, CancellationToken cancellationToken)
        => await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
                                       .Tap(async () => await _testLoadCalibrationRepository.RemoveAllAsync(cancellationToken))
                                       .ConfigureAwait(false);
}
