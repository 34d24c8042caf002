using System;
using Castle.Core.Logging;
using MediatR;
using NorreRo.EP.Screens.ProgressSummary.Services;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Accuracy;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Repeatability;
using NorreRo.EP.Workflow;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.EP.Screens.ProgressSummary.ViewModel
{
    /// <summary>
    /// Builds the two parts of the progress summary over the summary's own services.
    /// </summary>
    public class ProgressSummaryViewModelsResolver : IProgressSummaryViewModelsResolver
    {
        private readonly ILogger _logger;
        private readonly ProgressSummaryTranslations _translations;
        private readonly IMediator _mediator;
        private readonly ITestsProcessIntegrator _testsProcessIntegrator;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;

        public ProgressSummaryViewModelsResolver(ILogger logger, ProgressSummaryTranslations translations, IMediator mediator,
            ITestsProcessIntegrator testsProcessIntegrator, IAnyEventSubscriptionManager eventSubscriptionManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _testsProcessIntegrator = testsProcessIntegrator ?? throw new ArgumentNullException(nameof(testsProcessIntegrator));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
        }

        public RepeatabilityTestsSummaryViewModel CreateRepeatabilityModel(CertificateStage stage, MassUnitOfMeasure massUnit,
            EpWorkflowState workflowState) =>
            new RepeatabilityTestsSummaryViewModel(_logger, _translations, _mediator, _testsProcessIntegrator, stage, massUnit);

        public AccuracyTestSummaryViewModel CreateAccuracyModel(CertificateStage stage, AccuracyTestsOverview testsOverview,
            EpWorkflowState workflowState) =>
            new AccuracyTestSummaryViewModel(_logger, stage, _translations, testsOverview, _testsProcessIntegrator,
                _eventSubscriptionManager, _mediator);
    }
}
