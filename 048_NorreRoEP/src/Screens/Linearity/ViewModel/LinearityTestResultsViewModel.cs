/*
 * Builds one LinearityTestResultViewModel per point of the current linearity test and exposes them
 * as a list. Initialize reads the test ID from workflow state and the weighing device's unit of
 * measure, subscribes to point-count changes, and then loads the list. Each reload disposes the
 * previous child view models before querying, then rebuilds the list ordered by point number. Save
 * stops further reloads by dropping this instance's subscriptions, and Dispose releases the
 * children and the subscriptions.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.EP.Screens.Linearity.ViewModel
{
    public class LinearityTestResultsViewModel : HubValidableModel, IScreenElement
    {
        private bool _isDisposed;
        private MassUnitOfMeasure _unitOfMeasure;

        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly IMediator _mediator;
        private readonly IWorkflowStateHook _workflowStateHook;

        public IReadOnlyCollection<LinearityTestResultViewModel> Results
        {
            get => _results;
            // Raises PropertyChanged because each load replaces the whole collection instead of
            // editing it in place.
            private set
            {
                _results = value;
                RaisePropertyChanged(nameof(Results));
            }
        }

        private IReadOnlyCollection<LinearityTestResultViewModel> _results;
        /// <summary>
        /// Set once in Initialize and read by every LoadResults call, so loading depends on
        /// Initialize having run first.
        /// </summary>
        private TestId _testId;

        public LinearityTestResultsViewModel(
            ILogger logger,
            IMediator mediator,
            IWorkflowStateHook workflowStateHook,
            IAnyEventSubscriptionManager eventSubscriptionManager) : base(logger)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            TestWorkflowState<TestId> state = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
            _testId = state.TestId;

            Result<MassUnitOfMeasure, IValidationState> weighingDeviceUnitOfMeasureResponse = await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(false);

            // On a CSharpFunctionalExtensions Result, reading Value when the result is a failure
            // throws. A failed unit query therefore stops Initialize before it subscribes or
            // loads.
            _unitOfMeasure = weighingDeviceUnitOfMeasureResponse.Value;

            // A change in the number of points changes which children exist, not just their
            // values, so the whole list is reloaded.
            _eventSubscriptionManager.Subscribe<LinearityPointsNumberChangedEvent>(this, (args, ct) => LoadResults(ct));

            await LoadResults(cancellationToken).ConfigureAwait(false);
        }

        private async Task LoadResults(CancellationToken cancellationToken)
        {
            // Disposing the old children removes their point-event subscriptions, so replaced
            // instances stop reacting to updates.
            if (Results != null && Results.Any())
            {
                foreach (LinearityTestResultViewModel resultViewModel in Results)
                {
                    resultViewModel.Dispose();
                }
            }

            IReadOnlyCollection<LinearityResultsResponse> response = await _mediator.Send(new GetLinearityResultsQuery
            {
                Id = _testId
            }, cancellationToken).ConfigureAwait(true);

            LinearityTestResultViewModel[] resultViewModels = await Task.WhenAll(response.Select(async x =>
            {
                // Every child shares this view model's subscription manager and unit of measure,
                // and gets its own point data from the response.
                var viewModel = new LinearityTestResultViewModel(_eventSubscriptionManager, x.Deviation, x.Tolerance, x.PointId, x.Result, _unitOfMeasure);

                await viewModel.Initialize(cancellationToken).ConfigureAwait(true);

                return viewModel;
            })).ConfigureAwait(true);

            // Sorting makes the display order independent of the response order: points returned
            // as 3, 1, 2 appear as 1, 2, 3.
            Results = resultViewModels.OrderBy(x => x.PointId.PointNo).ToList();
        }

        /// <summary>
        /// Removes only this instance's subscription, so point-count changes no longer trigger a
        /// reload. Children keep their subscriptions until Dispose, and the method always reports
        /// true.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Children are disposed first, then this instance's own subscription is removed. The flag
        /// keeps this from repeating on later calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (Results != null)
                    {
                        foreach (LinearityTestResultViewModel viewModel in Results)
                        {
                            viewModel.Dispose();
                        }
                    }

                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
