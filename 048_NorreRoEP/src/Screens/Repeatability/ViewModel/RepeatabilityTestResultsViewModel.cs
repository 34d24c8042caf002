/*
 * Shows the computed results of one repeatability test: mean, standard deviation, assessment,
 * requirement, minimum weight, overall result and whether rule 41d was applied. Initialize
 * subscribes to the point-level change events, takes the test id from the workflow state, then
 * loads the device unit of measure and the current results through the mediator and fills every
 * property from them. Each event handler compares the point's test with _testId, and the
 * separation handler moves _testId to the new test so that later events keep applying. Save and
 * Dispose both drop all subscriptions. Assessment and requirement are shown multiplied by 100.
 */
namespace NorreRo.EP.Screens.Repeatability.ViewModel
{
    using Castle.Core.Logging;
    using Engine.Integration;
    using Engine.ViewModels;
    using Engine.Workflow.Screen;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
    using PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
    using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Engine.Extensions;
    using CommonUi.ScreenElements.General;

    /// <summary>
    /// Represents the view model for repeatability test results.
    /// </summary>
    public class RepeatabilityTestResultsViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Makes Dispose idempotent, so subscriptions are released once even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _isDisposed;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private readonly MediatR.IMediator _mediator;
        private readonly IWorkflowStateHook _stateHook;
        /// <summary>
        /// Set in Initialize and replaced on test separation. It is the only filter the change
        /// handlers use.
        /// </summary>
        private TestId _testId;

        public NumericViewModelProperty<decimal> MeanValue { get; }

        public NumericViewModelProperty<decimal> Assessment { get; }

        public NumericViewModelProperty<decimal> Requirement { get; }

        public NumericViewModelProperty<decimal> MinimumWeight { get; }

        public ViewModelProperty<PRIRONOR.Certificates.Shared.Enums.TestResult> Result { get; }

        /// <summary>
        /// Drives the only notification rule of this view model, set up in the constructor.
        /// </summary>
        public ViewModelProperty<bool> FortyOneDApplied { get; }

        public MassUnitOfMeasure UnitOfMeasure { get; private set; }

        public NumericViewModelProperty<decimal> StandardDeviation { get; }
        public RepeatabilityTestResultsViewModel(
            ILogger logger,
            IAnyEventSubscriptionManager subscriptionManager,
            MediatR.IMediator mediator,
            IWorkflowStateHook stateHook,
            RepeatabilityTranslations translations)
            : base(logger, translations)
        {
            MeanValue = new NumericViewModelProperty<decimal> { IsReadonly = true };
            Assessment = new NumericViewModelProperty<decimal> { IsReadonly = true };
            Requirement = new NumericViewModelProperty<decimal> { IsReadonly = true };
            MinimumWeight = new NumericViewModelProperty<decimal> { IsReadonly = true };
            Result = new ViewModelProperty<PRIRONOR.Certificates.Shared.Enums.TestResult>() { IsReadonly = true };
            FortyOneDApplied = new ViewModelProperty<bool>() { IsReadonly = true };
            StandardDeviation = new NumericViewModelProperty<decimal> { IsReadonly = true };

            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _stateHook = stateHook ?? throw new ArgumentNullException(nameof(stateHook));

            // The rule expects the flag to be false. When it is true, the translated 41d text is
            // raised as a notification with Information severity rather than as an error.
            FortyOneDApplied.NotifyMust(
                x => !x,
                ChangeableString.Create(translations, t => t.FortyOneDApplied),
                NotificationSeverity.Information);

            // Registers the flag so that its rule takes part in this model's notifications.
            AddNotifiables(FortyOneDApplied);
        }

        public async override Task Initialize(CancellationToken cancellationToken)
        {
            // The subscriptions are made before the awaited loads, so events raised while the
            // loads run still reach the handlers.
            _subscriptionManager.Subscribe<RepeatabilityTestSeparatedEvent>(this, OnTestSeparated);
            _subscriptionManager.Subscribe<RepeatabilityPointMeanChangedEvent>(this, OnMeanValueChanged);
            _subscriptionManager.Subscribe<RepeatabilityPointAssessmentChangedEvent>(this, OnAssessmentChanged);
            _subscriptionManager.Subscribe<RepeatabilityPointRequirementChangedEvent>(this, OnRequirementChanged);
            _subscriptionManager.Subscribe<RepeatabilityPointMinWeightChangedEvent>(this, OnMinWeightChanged);
            _subscriptionManager.Subscribe<RepeatabilityPointResultChangedEvent>(this, OnResultChanged);
            _subscriptionManager.Subscribe<RepeatabilityPointStdDevChangedEvent>(this, OnStdDevChanged);

            // The workflow state has to be a TestWorkflowState keyed by TestId. It supplies the
            // test whose results are shown.
            var state = _stateHook.GetState<TestWorkflowState<TestId>>();
            _testId = state.TestId;

            // ConfigureAwait(true) resumes on the captured context, so the bound properties below
            // are set on that context.
            var deviceUsedResult = await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);
            UnitOfMeasure = deviceUsedResult.Value;

            var response = await _mediator.Send(new GetRepeatabilityTestResultsQuery
            {
                TestId = _testId,
            }, cancellationToken).ConfigureAwait(true);

            // The loaded values use InitialPopulate. Later updates from events use Populate.
            MeanValue.InitialPopulate(response.MeanValue);
            StandardDeviation.InitialPopulate(response.StandardDeviation);

            // A null assessment stays null after the null-conditional, so nothing is scaled.
            // Otherwise, for example, 0.0125 becomes 1.25 and shows as "1.25" with F2.
            Assessment.InitialPopulate(response.Assessment?.RoundedValue * 100);
            Assessment.FormatString = "F2";
            // Scaled and formatted the same way as the assessment, so the two can be compared on
            // screen.
            Requirement.InitialPopulate(response.Requirement.RoundedValue * 100);
            Requirement.FormatString = "F2";
            MinimumWeight.InitialPopulate(response.MinimumWeight);
            FortyOneDApplied.InitialPopulate(response.FortyOneDApplied);
            Result.InitialPopulate(response.Result);
        }

        private Task OnMeanValueChanged(RepeatabilityPointMeanChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Events for points of any other test are ignored. The same check guards every point
            // handler below.
            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            MeanValue.Populate(data.Mean);

            return Task.CompletedTask;
        }

        private Task OnAssessmentChanged(RepeatabilityPointAssessmentChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            // The assessment event also carries the 41d flag, so both are updated together and the
            // flag re-evaluates its notification.
            Assessment.Populate(data.Assessment * 100);
            FortyOneDApplied.Populate(data.Rule41dApplied);

            return Task.CompletedTask;
        }

        private Task OnRequirementChanged(RepeatabilityPointRequirementChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            // Scaled by 100 to match the value set in Initialize.
            Requirement.Populate(data.Requirement * 100);

            return Task.CompletedTask;
        }

        private Task OnTestSeparated(RepeatabilityTestSeparatedEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (_testId != data.OldTestId)
            {
                return Task.CompletedTask;
            }

            // Only the filter changes. Values shown so far are not reloaded, and they update only
            // when the new test's point events arrive.
            _testId = data.Test.TestId;

            return Task.CompletedTask;
        }

        private Task OnMinWeightChanged(RepeatabilityPointMinWeightChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }
            // Unscaled, like the value loaded in Initialize.
            MinimumWeight.Populate(data.MinimumWeight);

            return Task.CompletedTask;
        }

        private Task OnResultChanged(RepeatabilityPointResultChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            Result.Populate(data.Result);

            return Task.CompletedTask;
        }

        /// <summary>
        /// This handler has no null check, and a standard deviation change from another test is
        /// ignored. It also populates with ValueChangeEvents.All, unlike the
        /// other handlers.
        /// </summary>
        private Task OnStdDevChanged(RepeatabilityPointStdDevChangedEvent data, CancellationToken cancellationToken)
        {
            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            // ValueChangeEvents.All is passed here only. The other handlers use Populate's
            // default.
            StandardDeviation.Populate(data.StdDev, ValueChangeEvents.All);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Stores nothing and always reports success. Its only effect is to stop all further event
        /// updates to this view model.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            _subscriptionManager.UnsubscribeAllSubscriptions(this);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Subscriptions are released only when disposing is true, at most once because of
        /// _isDisposed, while the base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
