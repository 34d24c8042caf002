/*
 * Shows the tolerance, maximum deviation and result of one eccentricity test as read-only values,
 * and keeps them current while the screen is open. Initialize subscribes to three point-change
 * events, reads the test id from the workflow state, asks the mediator for the weighing device's
 * unit and the current results, then fills the properties. Each event handler drops events whose
 * point belongs to another test. Save and Dispose both remove every subscription registered under
 * this instance.
 */
namespace NorreRo.EP.Screens.Eccentricity.ViewModel
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Castle.Core.Logging;
    using MediatR;
    using NorreRo.CommonUi.ScreenElements.General;
    using NorreRo.Engine.Extensions;
    using NorreRo.Engine.Integration;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
    using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
    using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class EccentricityTestResultsViewModel : HubValidableModel, IScreenElement
    {
        private bool _isDisposed;
        private readonly IMediator _mediator;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private readonly IWorkflowStateHook _workflowStateHook;
        /// <summary>
        /// Set in Initialize from the workflow state; the handlers compare each event's test id
        /// against it.
        /// </summary>
        private TestId _testId;

        public NumericViewModelProperty<decimal> Tolerance { get; }

        public NumericViewModelProperty<decimal> MaximumDeviation { get; }

        public MassUnitOfMeasure UnitOfMeasure { get; private set; }

        public ViewModelProperty<TestResult?> Result { get; }

        public EccentricityTestResultsViewModel(ILogger logger, IMediator mediator, IAnyEventSubscriptionManager subscriptionManager,
            IWorkflowStateHook workflowStateHook)
            : base(logger)
        {
            // All three properties are read-only because only the query and the event handlers
            // fill them.
            Tolerance = new NumericViewModelProperty<decimal>() { IsReadonly = true };
            MaximumDeviation = new NumericViewModelProperty<decimal>() { IsReadonly = true };
            Result = new ViewModelProperty<TestResult?>() { IsReadonly = true };

            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Each subscription uses this instance as its owner key, which is what
            // UnsubscribeAllSubscriptions uses later to remove them together.
            _subscriptionManager.Subscribe<EccentricityPointToleranceChangedEvent>(this, OnToleranceChanged);
            _subscriptionManager.Subscribe<EccentricityPointMaxDeviationChangedEvent>(this, OnMaxDeviationChanged);
            _subscriptionManager.Subscribe<EccentricityPointResultChangedEvent>(this, OnResultChanged);

            var workflowState = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
            _testId = workflowState.TestId;

            // The Value of the response holds the device's mass unit.
            var massCapacity = await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(false);
            UnitOfMeasure = massCapacity.Value;

            var response = await _mediator
                .Send(new GetEccentricityTestResultsQuery
                {
                    TestId = _testId
                }, cancellationToken)
                .ConfigureAwait(false);

            // These values overwrite anything a handler may already have set while the awaits
            // above were pending.
            Tolerance.Populate(response.Tolerance);
            MaximumDeviation.Populate(response.MaximumDeviation);
            Result.Populate(response.Result);
        }

        /// <summary>
        /// Runs synchronously and returns a completed task, as the subscription callback shape
        /// requires; a null event throws instead.
        /// </summary>
        private Task OnToleranceChanged(EccentricityPointToleranceChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            // Events arrive for every test's points, so only those whose point belongs to the test
            // on this screen are applied.
            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            Tolerance.Populate(data.Tolerance);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Same filtering as OnToleranceChanged, applied to maximum deviation updates.
        /// </summary>
        private Task OnMaxDeviationChanged(EccentricityPointMaxDeviationChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            MaximumDeviation.Populate(data.MaxDeviation);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Same filtering as OnToleranceChanged, applied to result updates.
        /// </summary>
        private Task OnResultChanged(EccentricityPointResultChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            Result.Populate(data.Result);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Always succeeds; unsubscribing here means the shown values stop updating once the screen
        /// is saved.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            _subscriptionManager.UnsubscribeAllSubscriptions(this);

            return Task.FromResult(true);
        }

        /// <summary>
        /// The _isDisposed flag makes repeated calls unsubscribe only once, while base.Dispose
        /// still runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
