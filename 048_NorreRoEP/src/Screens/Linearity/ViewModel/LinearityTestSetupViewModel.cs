/*
 * Drives the linearity test setup screen, which lets the user pick how many test points a test has
 * and shows one child view model per point. Initialize reads the current test id from the workflow
 * state, subscribes to point-count-changed and setup-locked events, builds the list of selectable
 * counts from the setup query and then loads the points. A user change to NumberOfPoints is not
 * applied directly: it is cancelled and sent as a command, and the resulting count-changed event
 * reloads the points, which sets the property to the count actually stored. Child validation
 * changes are passed up to this model, and children are released back to their factory on each
 * reload and on dispose.
 */
using Castle.Core.Logging;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Notification = PRIRONOR.WPF.MVVM.Notification;

namespace NorreRo.EP.Screens.Linearity.ViewModel
{
    public class LinearityTestSetupViewModel : HubValidableModel, IScreenElement
    {
        private bool _isDisposed;
        private readonly IMediator _mediator;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly ILinearityTestPointViewModelFactory _linearityTestPointViewModelFactory;
        private readonly LinearityTranslations _translations;
        /// <summary>
        /// Built once in the constructor and reused each time the last point's load is confirmed.
        /// </summary>
        private readonly Notification _largestTestPointNotification;
        private TestId _testId;
        private IReadOnlyCollection<LinearityTestPointViewModel> _testPoints;
        /// <summary>
        /// Filled once in Initialize with every count from the setup's minimum to its maximum.
        /// </summary>
        private IReadOnlyCollection<uint> _availableNoPoints;
        private RelayCommand<ITestLoadViewModel<AuditableLinearityTestPointTestLoadCandidate>>
            _largestTestPointLoadConfirmedCommand;

        public IReadOnlyCollection<uint> AvailableNoPoints
        {
            get => _availableNoPoints;
            private set
            {
                _availableNoPoints = value;
                RaisePropertyChanged(nameof(AvailableNoPoints));
            }
        }

        public IReadOnlyCollection<LinearityTestPointViewModel> TestPoints
        {
            get => _testPoints;
            private set
            {
                _testPoints = value; 
                RaisePropertyChanged(nameof(TestPoints));
            }
        }

        /// <summary>
        /// Created on first access and cached in the backing field.
        /// </summary>
        public ICommand LargestTestPointLoadConfirmedCommand => _largestTestPointLoadConfirmedCommand ??=
            new RelayCommand<ITestLoadViewModel<AuditableLinearityTestPointTestLoadCandidate>>(
                NotifyOnLargestTestPointConfirmed);

        public ViewModelProperty<uint> NumberOfPoints { get; } = new(ViewModelPropertyOptions.AutoModified);

        public ViewModelProperty<bool> CmvUsed { get; } = new(ViewModelPropertyOptions.AutoModified){IsReadonly = false};

        public LinearityTestSetupViewModel(
            ILogger logger,
            IMediator mediator,
            IWorkflowStateHook workflowStateHook,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            ILinearityTestPointViewModelFactory linearityTestPointViewModelFactory,
            LinearityTranslations translations) : base(logger, translations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _eventSubscriptionManager = eventSubscriptionManager ??
                                        throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _linearityTestPointViewModelFactory = linearityTestPointViewModelFactory ??
                                                  throw new ArgumentNullException(
                                                      nameof(linearityTestPointViewModelFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _largestTestPointNotification = new Notification(ChangeableString.Create(_translations,
                x => x.LargestTestPointOfLinearity));
        }


        /// <summary>
        /// The order matters. The test id must be set before the subscriptions and queries that use
        /// it. AvailableNoPoints must be filled before LoadTestPoints, which reads its Count. The
        /// BeforeChange handler is attached only after the first load has populated NumberOfPoints.
        /// </summary>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            var testws = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
            _testId = testws.TestId;
            _eventSubscriptionManager.Subscribe<LinearityPointsNumberChangedEvent>(this,
                (evt, ct) => LoadTestPoints(ct));
            _eventSubscriptionManager.Subscribe<LinearityPointTestSetupLockedEvent>(this, OnLoadLocked);
            var testSetup = await _mediator.Send(new GetLinearityTestSetupQuery{Id = _testId}, cancellationToken).ConfigureAwait(true);
            InitAvailableNoPoints(testSetup.MinNumberOfPoints, testSetup.MaxNumberOfPoints);
            await LoadTestPoints(cancellationToken).ConfigureAwait(false);
            // The selector starts read-only if the stored point count is already locked;
            // OnLoadLocked can lock it later.
            NumberOfPoints.IsReadonly = testSetup.NumberOfPoints.Locked;
            NumberOfPoints.BeforeChange += NumberOfPointsOnBeforeChange;
        }

        private Task OnLoadLocked(LinearityPointTestSetupLockedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Lock events for other tests are ignored.
            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            NumberOfPoints.IsReadonly = true;

            return Task.CompletedTask;
        }

        private void InitAvailableNoPoints(uint minPoints, uint maxPoints)
        {
            var availablePoints = new List<uint>();
            // Inclusive range: min 3 and max 5 gives [3, 4, 5]. If min is greater than max the
            // list stays empty, which later disables the selector in LoadTestPoints.
            for (var i = minPoints; i <= maxPoints; i++)
            {
                availablePoints.Add(i);
            }

            AvailableNoPoints = availablePoints;
        }

        /// <summary>
        /// This is an async void event handler, so an exception from the command send is not
        /// returned to any caller.
        /// </summary>
        private async void NumberOfPointsOnBeforeChange(object sender, BeforeChangeEventArgs<uint> e)
        {
            // Choosing the value already shown sends no command.
            if (e.NewValue == NumberOfPoints)
            {
                return;
            }

            var cmd = new SetLinearityTestPointQuantityCommand
            {
                PointQuantity = new LinearityTestPointQuantityCandidate
                {
                    NumberOfPoints = e.NewValue,
                    TestId = _testId
                }
            };
            // Set before the first await. The handler runs synchronously up to that point, so the
            // raiser sees the cancellation. The property keeps its old value until the
            // count-changed event reloads the points and populates the stored count.
            e.CancelChange = true;
            await _mediator.Send(cmd).ConfigureAwait(true);
        }

        private async Task LoadTestPoints(CancellationToken cancellationToken)
        {
            // The old children are detached and released before the new list is fetched, so a
            // released child can no longer forward validation changes.
            if (TestPoints != null && TestPoints.Any())
            {
                foreach (var testPoint in TestPoints)
                {
                    testPoint.ValidationStatusChanged -= Pt_ValidationStatusChanged;
                    _linearityTestPointViewModelFactory.Release(testPoint);
                }
            }
            var testPoints = await _mediator.Send(
                new GetLinearityTestPointsQuery{Id =  _testId}, cancellationToken).ConfigureAwait(true);
            // Uses &= so the selector can only be switched off here, never re-enabled by a later
            // reload; any point whose load is taken from the As Found test or imported disables it.
            NumberOfPoints.IsEnabled &= AvailableNoPoints.Count > 0 && !testPoints.Any(x =>
                                           x.Source.In(TestSource.AsFound, TestSource.Import));

            // Children are created and initialized at the same time. Each one is subscribed to
            // validation changes only after its Initialize completes.
            var newTestPoints = await Task.WhenAll(
                testPoints.Select(async o =>
                    {
                        var pt = _linearityTestPointViewModelFactory.CreateTestPoint(o.PointId);
                        await pt.Initialize(cancellationToken).ConfigureAwait(true);
                        pt.ValidationStatusChanged += Pt_ValidationStatusChanged;
                        return pt;
                    }
                ).ToArray()
            ).ConfigureAwait(true);

            // The old children are removed from validation before the list is replaced, so stale
            // points are not counted in this model's validation.
            if (TestPoints != null)
            {
                RemoveValidableElements(TestPoints);
            }
            // Points are sorted by point number, so the last element is the highest-numbered
            // point, which NotifyOnLargestTestPointConfirmed relies on.
            TestPoints = newTestPoints.OrderBy(o => o.PointId.PointNo).ToList();
            // The selector shows the number of points actually loaded, not the value the user
            // requested.
            NumberOfPoints.Populate((uint)TestPoints.Count);
            AddValidableElements(TestPoints);
            // True if at least one point's load uses CMV.
            CmvUsed.Populate(TestPoints.Any(x => x.TestLoad.UseCmv));
        }

        private void Pt_ValidationStatusChanged(object sender, EventArgs e)
        {
            RaiseValidationStatusChanged();
        }

        /// <summary>
        /// Adds the notification only when there are at least two points and the confirmed load is
        /// the last point's load. With five points, confirming point 5 adds it, while confirming
        /// point 3 or having a single point does nothing.
        /// </summary>
        private void NotifyOnLargestTestPointConfirmed(ITestLoadViewModel<AuditableLinearityTestPointTestLoadCandidate> testLoad)
        {
            if(TestPoints is {Count: >= 2})
            {
                var lastPoint = TestPoints.LastOrDefault();
                if (lastPoint != null && lastPoint.TestLoad.Equals(testLoad))
                {
                    AddManualNotification(_largestTestPointNotification);
                }
            }
        }

        /// <summary>
        /// Save only drops the event subscriptions and always reports success. The BeforeChange
        /// handler and the children stay attached until Dispose.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
            return Task.FromResult(true);
        }

        /// <summary>
        /// The guard makes repeated calls release children and detach handlers only once, while the
        /// base Dispose is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The children are removed from validation before they are released to the
                    // factory.
                    RemoveValidableElements(TestPoints);
                    if (TestPoints != null)
                    {
                        foreach (var testPoint in TestPoints)
                        {
                            testPoint.ValidationStatusChanged -= Pt_ValidationStatusChanged;
                            _linearityTestPointViewModelFactory.Release(testPoint);
                        }
                    }

                    NumberOfPoints.BeforeChange -= NumberOfPointsOnBeforeChange;
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
