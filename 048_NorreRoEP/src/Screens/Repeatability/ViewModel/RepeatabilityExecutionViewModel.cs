/*
 * Shows and edits the list of indications (readings) of one repeatability test, kept in step with
 * the test through domain events. Initialize reads the test id from the workflow state, loads the
 * readings and the allowed count range, and builds one child view model per reading. The add and
 * remove commands only send commands through the mediator; indications enter and leave the
 * collection in the event handlers for added and removed readings. Every child joins validation
 * and the editable-state operator, and its confirmation feeds AllIndicationsConfirmed. Save or
 * Dispose releases the children and all event subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Services.Indications.Editing;
using NorreRo.Core.Common;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
using PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.Repeatability.ViewModel
{
    public class RepeatabilityExecutionViewModel : HubValidableModel, IScreenElement, IRestartableScreenElement
    {
        /// <summary>
        /// Builds and initializes one child view model for each reading, both at load time and when
        /// a reading is added later.
        /// </summary>
        private readonly IRepeatabilityIndicationViewModelFactory _indicationViewModelFactory;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly IMediator _mediator;
        private readonly IWorkflowStateHook _workflowStateHook;

        private readonly IIndicationsEditableStateOperator<IIndicationViewModel> _indicationsStateOperator;

        /// <summary>
        /// Set in Initialize from the workflow state and replaced in OnTestSeparated; every event
        /// handler except OnReadingRemoved compares incoming ids against it.
        /// </summary>
        private TestId _testId;
        private bool _isDisposed;

        /// <summary>
        /// Both bounds come from the readings range query in Initialize and limit CanAddIndication
        /// and CanRemoveIndication.
        /// </summary>
        private uint _minimumIndications;
        private uint _maximumIndications;

        private RelayCommand _addIndicationCommand;
        private RelayCommand _removeIndicationCommand;

        private bool IsReadonly { get; set; }
        /// <summary>
        /// Computed once, at the end of Initialize; for example, with minimum and maximum both 5
        /// and five readings loaded, neither command can run and this is true.
        /// </summary>
        public bool ConstantNumberOfIndications { get; private set; }

        public ObservableCollection<IIndicationViewModel> Indications { get; }

        /// <summary>
        /// Registered with validation and notification in the constructor and recomputed by
        /// UpdateAllIndicationsConfirmed whenever the collection or a confirmation changes.
        /// </summary>
        public IViewModelProperty<bool> AllIndicationsConfirmed { get; }

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand AddIndicationCommand => _addIndicationCommand ?? (_addIndicationCommand = new RelayCommand(
                                                    AddIndication, CanAddIndication));

        public ICommand RemoveIndicationCommand => _removeIndicationCommand ?? (_removeIndicationCommand = new RelayCommand(
                                                       RemoveIndication, CanRemoveIndication));

        /// <summary>
        /// Run by Restart only when something has assigned it.
        /// </summary>
        public ICommand ResetFocusedIndications { get; set; }
        public string ResetFocusedIndicationsName => nameof(ResetFocusedIndications);

        /// <summary>
        /// Every dependency except the logger is checked here, and a null one throws
        /// ArgumentNullException.
        /// </summary>
        public RepeatabilityExecutionViewModel(
            ILogger logger,
            IRepeatabilityIndicationViewModelFactory indicationViewModelFactory,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            IMediator mediator,
            IIndicationsEditableStateOperator<IIndicationViewModel> indicationsStateOperator,
            IWorkflowStateHook workflowStateHook) : base(logger)
        {
            _indicationViewModelFactory = indicationViewModelFactory ??
                                          throw new ArgumentNullException(nameof(indicationViewModelFactory));
            _eventSubscriptionManager = eventSubscriptionManager ??
                                        throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _indicationsStateOperator = indicationsStateOperator ?? throw new ArgumentNullException(nameof(indicationsStateOperator));

            Indications = new ObservableCollection<IIndicationViewModel>();

            AllIndicationsConfirmed = new ViewModelProperty<bool>(ViewModelPropertyOptions.HasValidation);

            AddValidables(AllIndicationsConfirmed);
            AddNotifiables(AllIndicationsConfirmed);
        }

        /// <summary>
        /// Subscriptions are made before anything loads, and every await resumes on the captured
        /// context, so the observable collection is changed on the same context that created it.
        /// </summary>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            _eventSubscriptionManager.Subscribe<RepeatabilityTestSeparatedEvent>(
                this, OnTestSeparated);
            _eventSubscriptionManager.Subscribe<RepeatabilityPointReadingAddedEvent>(
                this, OnReadingAdded);
            _eventSubscriptionManager.Subscribe<RepeatabilityPointReadingRemovedEvent>(
                this, OnReadingRemoved);
            _eventSubscriptionManager.Subscribe<RepeatabilityPointLoadChangedEvent>(
                this, OnUpdateLoad);
            _eventSubscriptionManager.Subscribe<TestIndicationConfirmedEvent>(
                this, OnIndicationConfirmed);
            _eventSubscriptionManager.Subscribe<TestIndicationConfirmResetEvent>(
                this, OnIndicationConfirmReset);

            var state = _workflowStateHook.GetState<ITestWorkflowState<TestId>>();
            _testId = state.TestId;

            var currentTest = await _mediator.Send(new GetRepeatabilityTestIndicationsQuery
            {
                TestId = _testId
            }, cancellationToken).ConfigureAwait(true);

            var i = await _mediator.Send(new GetRepeatabilityReadingsRangeQuery
            {
                TestId = state.TestId
            }, cancellationToken).ConfigureAwait(true);

            // The range read here bounds the count of indications for the add and remove commands.
            _maximumIndications = i.Value.Maximum;
            _minimumIndications = i.Value.Minimum;

            foreach (var indication in currentTest.Value.Readings)
            {
                var vm = await _indicationViewModelFactory.CreateRepeatabilityIndicationViewModel(indication, cancellationToken).ConfigureAwait(true);
                await vm.Initialize(cancellationToken).ConfigureAwait(true);
                // Goes through AddIndication so that each loaded child gets the same wiring as one
                // added later by an event.
                AddIndication(vm);
            }

            // The operator receives the collection only after it has been filled.
            _indicationsStateOperator.SetElementsCollection(Indications);
            UpdateAllIndicationsConfirmed();

            ConstantNumberOfIndications = !CanAddIndication() && !CanRemoveIndication();
        }

        /// <summary>
        /// A request to become editable is ignored unless a blocking state query reports the test
        /// as Started; a request to become read-only always applies.
        /// </summary>
        public void SetReadonly(bool isReadOnly)
        {
            if (!isReadOnly)
            {
                var state = _mediator.Send(new GetRepeatabilityTestStateQuery
                {
                    TestId = _testId
                }).GetAwaiter().GetResult();
                if (state != TestState.Started)
                    return;
            }

            IsReadonly = isReadOnly;
            foreach (var indication in Indications)
                indication.SetReadonly(IsReadonly);

            // Both command properties are raised as changed, because CanAddIndication and
            // CanRemoveIndication depend on IsReadonly.
            RaisePropertyChanged(nameof(AddIndicationCommand));
            RaisePropertyChanged(nameof(RemoveIndicationCommand));
        }

        private Task OnIndicationConfirmed(TestIndicationConfirmedEvent data, CancellationToken cancellationToken)
            => SetIndicationConfirmedValue(data?.ReadingId, true);

        private Task OnIndicationConfirmReset(TestIndicationConfirmResetEvent data, CancellationToken cancellationToken) 
            => SetIndicationConfirmedValue(data?.ReadingId, false);

        private Task SetIndicationConfirmedValue(TestReadingId readingId, bool value)
        {
            // A null reading id or one from another test ends here.
            if (readingId?.PointId.TestId != _testId)
                return Task.CompletedTask;

            // An unknown reading id is ignored. The change is raised, so that all indications
            // confirmed follows it.
            var indicationViewModel = Indications.FirstOrDefault(x => x.Id == readingId);

            // Populating with AfterChange fires HandleIsConfirmedChange on that child, which
            // recomputes AllIndicationsConfirmed.
            indicationViewModel?.IsConfirmed.Populate(value, ValueChangeEvents.AfterChange);

            return Task.CompletedTask;
        }

        /// <summary>
        /// When the test is split off under a new id, each child is pointed at the reading in the
        /// new test with the same reading number. Single throws if that number is missing or
        /// appears twice, and the cast throws for any other child type.
        /// </summary>
        private Task OnTestSeparated(RepeatabilityTestSeparatedEvent data, CancellationToken e)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (_testId != data.OldTestId)
                return Task.CompletedTask;

            _testId = data.Test.TestId;

            foreach (var ind in Indications.Cast<RepeatabilityIndicationViewModel>())
            {
                var o = data.Test.Point.Readings.Single(r => r.ReadingId.ReadingNo == ind.Id.ReadingNo);

                ind.ChangeRequestDefinitions(
                    new GetRepeatabilityReadingQuery()
                    {
                        ReadingId = o.ReadingId
                    },
                    new GetRepeatabilityReadingPreviewQuery<RepeatabilityTestReadingCandidate>
                    {
                        Reading = new RepeatabilityTestReadingCandidate
                        {
                            ReadingId = o.ReadingId
                        }
                    },
                    new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>
                    {
                        Reading = new AuditableRepeatabilityTestReadingCandidate
                        {
                            ReadingId = o.ReadingId
                        }
                    });
            }

            return Task.CompletedTask;
        }

        private async Task OnReadingAdded(RepeatabilityPointReadingAddedEvent data, CancellationToken cancellationToken)
        {
            // Readings of other tests are ignored.
            if (data.Reading.ReadingId.PointId.TestId != _testId)
                return;

            var vm = await _indicationViewModelFactory.CreateRepeatabilityIndicationViewModel(data.Reading, cancellationToken).ConfigureAwait(true);
            await vm.Initialize(cancellationToken).ConfigureAwait(true);
            // The child is added before RefreshIndication, so it is already in the collection and
            // wired to the confirmation handler when its value is refreshed.
            AddIndication(vm);

            await vm.RefreshIndication(cancellationToken).ConfigureAwait(true);

            UpdateAllIndicationsConfirmed();
        }

        private Task OnReadingRemoved(RepeatabilityPointReadingRemovedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // An id not in the collection gives null; removing null leaves the collection
            // unchanged and DisposeIndication returns at once, so only the confirmation state is
            // recomputed.
            var indicationToRemove = Indications.FirstOrDefault(x => x.Id == data.ReadingId);
            Indications.Remove(indicationToRemove);
            DisposeIndication(indicationToRemove);

            UpdateAllIndicationsConfirmed();

            return Task.CompletedTask;
        }

        private Task OnUpdateLoad(RepeatabilityPointLoadChangedEvent data, CancellationToken cancellationToken)
        {
            if (data.PointId.TestId != _testId)
                return Task.CompletedTask;

            // A load change on this test turns direct connection back on for every indication.
            foreach (var indication in Indications)
                indication.DirectConnectionEnabled.Populate(true);

            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public Task Restart(CancellationToken cancellationToken)
        {
            // Turns manual editing and direct connection back on for each child, then clears focus
            // and navigation tracking, and re-subscribes the edit-enabled events.
            foreach (var indication in Indications)
            {
                indication.ManualEditEnabled.Populate(true);
                indication.DirectConnectionEnabled.Populate(true);
            }
            ResetFocusedIndications?.Execute(null);
            TrackingNavigationBehavior.ResetTracking();

            _indicationsStateOperator.ResubscribeToEditEnabledEvents();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Saves the children one after another, disposing each right after its save, then drops
        /// all event subscriptions; the result is always true.
        /// </summary>
        public async Task<bool> Save(CancellationToken cancellationToken)
        {
            foreach (var indication in Indications)
            {
                await indication.Save(cancellationToken).ConfigureAwait(true);
                DisposeIndication(indication);
            }

            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

            return true;
        }

        /// <summary>
        /// For example, with a maximum of 10, adding is allowed at 9 indications and blocked at 10.
        /// </summary>
        private bool CanAddIndication()
        {
            return !IsReadonly && Indications.Count < _maximumIndications;
        }

        private void AddIndication()
        {
            // Only sends the command and blocks until it completes; the new indication is added to
            // the collection by OnReadingAdded.
            _mediator.Send(new AddRepeatabilityTestReadingCommand()).GetAwaiter().GetResult();
        }

        private bool CanRemoveIndication()
        {
            // For example, with a minimum of 3, removing is allowed at 4 indications and blocked
            // at 3.
            return !IsReadonly && Indications.Count > _minimumIndications;
        }

        private void RemoveIndication()
        {
            if (Indications.Count <= 0)
                return;

            // Asks to remove the last indication; the collection itself shrinks in
            // OnReadingRemoved.
            _mediator.Send(new RemoveRepeatabilityTestReadingCommand
            {
                RemoveReading = new RemoveRepeatabilityTestReadingCandidate
                {
                    ReadingId = Indications.Last().Id,
                },
            });
        }

        private void AddIndication(IIndicationViewModel indication)
        {
            if (indication == null)
                return;

            Indications.Add(indication);
            // After the Add the collection is never empty, so the new child copies the direct
            // connection value of the first indication, which for the very first one is its own
            // value; no change events are raised.
            indication.DirectConnectionEnabled.Populate(Indications.FirstOrDefault()?.DirectConnectionEnabled.Value ?? true, ValueChangeEvents.None);
            indication.IsConfirmed.AfterChange += HandleIsConfirmedChange;

            // Unsubscribing first keeps the child from being subscribed twice.
            _indicationsStateOperator.UnsubscribeFromEditEnabledEvents(indication);
            _indicationsStateOperator.SubscribeToEditEnabledEvents(indication);

            AddValidables(indication);
        }

        /// <summary>
        /// Undoes the wiring done by AddIndication; a null argument is ignored.
        /// </summary>
        private void DisposeIndication(IIndicationViewModel indication)
        {
            if (indication == null)
                return;

            RemoveValidables(indication);

            _indicationsStateOperator.UnsubscribeFromEditEnabledEvents(indication);

            indication.IsConfirmed.AfterChange -= HandleIsConfirmedChange;
            indication.Dispose();
        }

        private void HandleIsConfirmedChange(object sender, AfterChangeEventArgs e)
        {
            UpdateAllIndicationsConfirmed();
        }

        private void UpdateAllIndicationsConfirmed()
        {
            // The first indication's direct connection value decides the rule, and an empty
            // collection counts as off.
            var allConfirm = Indications.FirstOrDefault()?.DirectConnectionEnabled ?? false;

            // With direct connection off, the last indication is left out of the check:
            // confirmations [true, true, false] reversed give [false, true, true], skipping one
            // leaves [true, true], and the result is true; with direct connection on, the same
            // list gives false. An empty collection gives true.
            AllIndicationsConfirmed.SetValue(Indications.Reverse().Skip(allConfirm ? 0 : 1).All(x => x.IsConfirmed.Value), ValueChangeEvents.None);

            // The value is set without change events, so Validate is called directly to bring
            // validation up to date.
            Validate();
        }

        /// <summary>
        /// Managed cleanup runs only once and only when disposing; base.Dispose is called on every
        /// call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(AllIndicationsConfirmed);
                    RemoveNotifiables(AllIndicationsConfirmed);

                    foreach (var indication in Indications)
                    {
                        DisposeIndication(indication);
                    }

                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
