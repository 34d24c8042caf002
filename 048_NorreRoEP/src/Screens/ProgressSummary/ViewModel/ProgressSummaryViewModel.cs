using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Accuracy;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Repeatability;
using NorreRo.EP.Workflow;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.EP.Screens.ProgressSummary.ViewModel
{
    /// <summary>
    /// The tests of one certificate stage: the repeatability tests, then the accuracy tests, as the certificate's
    /// overview gives them; the overview is read again whenever a test was shown, added or cloned. The stage moves
    /// on, and the As Found stage is suspended, only when its tests are finished: until then the screen is not valid.
    /// </summary>
    public class ProgressSummaryViewModel : HubValidableWizardViewModel, IStagedWizardViewModel
    {
        private readonly IMediator _mediator;
        private readonly IProgressSummaryViewModelsResolver _viewModelsResolver;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly ProgressSummaryTranslations _translations;
        private bool _testsFinished;
        private bool _isDisposed;

        public ProgressSummaryViewModel(ILogger logger, IMediator mediator, IProgressSummaryViewModelsResolver viewModelsResolver,
            IWorkflowStateHook workflowStateHook, ProgressSummaryTranslations translations)
            : base(logger, translations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _viewModelsResolver = viewModelsResolver ?? throw new ArgumentNullException(nameof(viewModelsResolver));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        public CertificateStage Stage { get; private set; }

        public RepeatabilityTestsSummaryViewModel Repeatability { get; private set; }

        public AccuracyTestSummaryViewModel Accuracy { get; private set; }

        public bool TestsFinished
        {
            get => _testsFinished;
            private set
            {
                if (SetProperty(ref _testsFinished, value))
                {
                    RaiseValidationStatusChanged();
                }
            }
        }

        public override bool IsValid => base.IsValid && TestsFinished;

        public void SetStage(CertificateStage stage)
        {
            Stage = stage;
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            var workflowState = _workflowStateHook.GetState<EpWorkflowState>();
            var massUnit = await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);
            RegisterNotifiedResult(massUnit);
            var overview = await _mediator.Send(new GetCertificateTestOverviewQuery { Stage = Stage }, cancellationToken).ConfigureAwait(true);

            // The screen is initialized again each time a test's sub-workflow gives it back: its parts, which the
            // view shows and whose rows open the tests, are made once and refreshed by Show.
            if (Repeatability == null && overview.Repeatability != null && massUnit.IsSuccess)
            {
                Repeatability = _viewModelsResolver.CreateRepeatabilityModel(Stage, massUnit.Value, workflowState);
                Repeatability.TestsChanged += OnTestsChanged;
                await Repeatability.Initialize(cancellationToken).ConfigureAwait(true);
            }

            if (Accuracy == null && overview.Accuracy != null)
            {
                Accuracy = _viewModelsResolver.CreateAccuracyModel(Stage, overview.Accuracy, workflowState);
                await Accuracy.Initialize(cancellationToken).ConfigureAwait(true);
            }

            Show(overview);
        }

        private async void OnTestsChanged(object sender, EventArgs e)
        {
            await Reload(CancellationToken.None).ConfigureAwait(true);
        }

        private async Task Reload(CancellationToken cancellationToken)
        {
            Show(await _mediator.Send(new GetCertificateTestOverviewQuery { Stage = Stage }, cancellationToken).ConfigureAwait(true));
        }

        private void Show(EpCertificateTestOverview overview)
        {
            if (overview.Repeatability != null)
            {
                Repeatability?.Refresh(overview.Repeatability);
            }

            if (overview.Accuracy != null)
            {
                Accuracy?.Refresh(overview.Accuracy);
            }

            TestsFinished = overview.TestsFinished;
        }

        /// <summary>
        /// The overview is read again, so a test finished meanwhile counts; with a test unfinished the stage stays
        /// here.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            await Reload(cancellationToken).ConfigureAwait(true);
            if (!TestsFinished)
            {
                RegisterNotifiedResult(ValidationStateBuilder.Zero<bool>().AppendError(
                    ValidationError.Error(nameof(TestsFinished), _translations.AllTestsMustBeFinished)));
                return false;
            }

            if (Accuracy != null)
            {
                await Accuracy.Save(cancellationToken).ConfigureAwait(true);
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (Repeatability != null)
                    {
                        Repeatability.TestsChanged -= OnTestsChanged;
                        Repeatability.Dispose();
                    }

                    Accuracy?.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
