/*
 * Builds a ready-to-use article calibration view model. It validates the inputs and makes sure the
 * article has a calibration, creating one through the mediator and reading it back if it is
 * absent. It then builds the belt characteristics and test points child models and constructs the
 * article model with them. Finally it applies the read-only flag and initializes the model. A
 * calibration created here leaves the model editable, and one that already existed makes it
 * read-only.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models;

/// <inheritdoc cref="IArticleCalibrationViewModelFactory"/>
public class ArticleCalibrationViewModelFactory : IArticleCalibrationViewModelFactory
{
    private readonly ILogger _logger;
    private readonly IMediator _mediator;
    private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
    private readonly ITestLoadViewModelFactory _loadViewModelFactory;

    private readonly DTLCalibrationTranslations _translation;

    public ArticleCalibrationViewModelFactory(
        ILogger logger,
        IMediator mediator,
        IAnyEventSubscriptionManager eventSubscriptionManager,
        ITestLoadViewModelFactory loadViewModelFactory,
        DTLCalibrationTranslations translation)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
        _loadViewModelFactory = loadViewModelFactory ?? throw new ArgumentNullException(nameof(loadViewModelFactory));
        // Not checked here, but the ArticleCalibrationViewModel constructor throws if it is null.
        _translation = translation;
    }

    public async Task<IArticleCalibrationViewModel> CreateViewModel(ArticleDto articleDto, DeviceUomInfo unitsOfMeasure, DTLCTarget dtlcTarget, CancellationToken cancellationToken)
    {
        if (articleDto is null)
        {
            throw new ArgumentNullException(nameof(articleDto));
        }

        if (unitsOfMeasure is null)
        {
            throw new ArgumentNullException(nameof(unitsOfMeasure));
        }

        if (dtlcTarget is null)
        {
            throw new ArgumentNullException(nameof(dtlcTarget));
        }

		// May replace articleDto.Calibration, so this must run before the view model constructor,
		// which throws on a null calibration.
		bool setReadonly = await PrepareArticleAndDetermineReadonlyFlag(dtlcTarget, articleDto, cancellationToken)
			.ConfigureAwait(true);

        // Both child models share the logger, mediator and translations. The belt model gets the
        // speed unit, and the test points get the mass unit and a new test load model.
        var articleVm =
            new ArticleCalibrationViewModel(_logger,
                articleDto,
                unitsOfMeasure,
                new BeltCharacteristicsViewModel(_logger,
                    articleDto.Id,
                    articleDto.BeltCharacteristics,
                    unitsOfMeasure.Speed,
                    _mediator,
					_translation),
                new DTLCTestPointsViewModel<TestLoadCandidate>(_logger,
                    unitsOfMeasure.Mass,
                    _loadViewModelFactory.CreateModel<TestLoadCandidate>(),
					_translation),
                _mediator,
                _eventSubscriptionManager,
                _translation);
        
        // The flag is applied before Initialize, so the child models are already locked or
        // unlocked when they initialize.
        articleVm.SetReadOnlyFlag(setReadonly);

		await articleVm.Initialize(cancellationToken).ConfigureAwait(true);

        return articleVm;
    }
    
    /// <summary>
    /// With no calibration it sends a create command carrying the target's conveyor id and external
    /// scale choice, then queries the new calibration back onto the DTO and returns false, so the
    /// model is editable. With an existing calibration nothing is sent and it returns true, so the
    /// model is read-only.
    /// </summary>
    private async Task<bool> PrepareArticleAndDetermineReadonlyFlag(DTLCTarget dtlcTarget, ArticleDto articleDto, CancellationToken cancellationToken)
	{
		if (articleDto.Calibration is null)
		{
			await _mediator.Send(new CreateArticleCalibrationCommand
			{
				ArticleId = articleDto.Id,
				TargetConveyorId = dtlcTarget.TargetConveyorId,
				UseExternalScale = dtlcTarget.UseExternalScale
			}, cancellationToken).ConfigureAwait(true);

			articleDto.Calibration = await _mediator.Send(new GetDynamicTestArticleCalibrationQuery
			{
				ArticleId = articleDto.Id
			}, cancellationToken).ConfigureAwait(true);

			return false;
		}

		return true;
	}
}
