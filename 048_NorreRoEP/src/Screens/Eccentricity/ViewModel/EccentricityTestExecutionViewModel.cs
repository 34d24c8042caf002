/*
 * Backs the eccentricity test screen's list of readings. It loads the current test point's
 * readings into one child view model per reading, keeps that list in step with reading, load, tare
 * and confirmation events for the same test, and exposes AllIndicationsConfirmed as a validated
 * flag. Initialize must run first: it subscribes to the events, takes the test id from workflow
 * state, fetches the unit of measure and then builds the list. Every rebuild goes through
 * PopulateReadings, which disposes the old entries and wires each new one through AddReading,
 * while DisposeReading undoes that wiring. Tare and read-only state are kept in _useTare and
 * IsReadonly and reapplied after rebuilds, and the entries' focus and mouse events are raised
 * again with the reading number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using NorreRo.Core.Common;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Services.Indications.Editing;
using NorreRo.Common.Application;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;

namespace NorreRo.EP.Screens.Eccentricity.ViewModel
{
    public class EccentricityTestExecutionViewModel : HubValidableModel,
        IScreenElement,
        IChangeableElement,
        IInitializable,
        IRestartableScreenElement
    {
        private readonly IDataValidator<AuditableEccentricityTestReadingCandidate> _dataValidator;
        private readonly IRequestCourier _courier;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private readonly IVisualizationService _visualizationService;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IIndicationsEditableStateOperator<EccentricityTestIndicationViewModel> _indicationsStateOperator;
        private readonly EccentricityTranslations _translations;

        private bool _isDisposed;
        private MassUnitOfMeasure _unitOfMeasure;
        /// <summary>
        /// Set in Initialize from workflow state; every event handler compares the event's test id
        /// with it and drops events that belong to another test.
        /// </summary>
        private TestId _testId;
        /// <summary>
        /// Caches the last tare setting so OnReadingsChanged can lock the rebuilt first entry
        /// again; OnLoadChanged takes the value from a fresh query instead.
        /// </summary>
        private bool _useTare;
        /// <summary>
        /// Set only through SetReadonly and passed to EvaluateTare, so a rebuild keeps the screen's
        /// read-only state.
        /// </summary>
        private bool IsReadonly { get; set; }
        public ObservableCollection<EccentricityTestIndicationViewModel> Indications { get; }
        public IViewModelProperty<bool> AllIndicationsConfirmed { get; }

        public event EventHandler<ReadingGotFocusEventArgs> ReadingGotFocus;
        public event EventHandler<ReadingMouseEnteredEventArgs> ReadingMouseEntered;

        /// <summary>
        /// Assigned from outside this class; Restart runs it only when it has been set.
        /// </summary>
        public ICommand ResetFocusedIndications { get; set; }
        public string ResetFocusedIndicationsName => nameof(ResetFocusedIndications);

        public EccentricityTestExecutionViewModel(
            ILogger logger,
            IDataValidator<AuditableEccentricityTestReadingCandidate> dataValidator,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IAnyEventSubscriptionManager subscriptionManager,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            IIndicationsEditableStateOperator<EccentricityTestIndicationViewModel> indicationsStateOperator,
            EccentricityTranslations translations) : base(logger, translations)
        {
            Indications = new ObservableCollection<EccentricityTestIndicationViewModel>();
            AllIndicationsConfirmed = new ViewModelProperty<bool>(ViewModelPropertyOptions.Validable);

            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _courier = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _indicationsStateOperator = indicationsStateOperator ?? throw new ArgumentNullException(nameof(indicationsStateOperator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            // Registering the flag as validable and notifiable ties it into the base class's
            // validation and change notification; Dispose removes both registrations again.
            AddValidables(AllIndicationsConfirmed);
            AddNotifiables(AllIndicationsConfirmed);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Subscriptions are made before any query; added and removed reading events share one
            // rebuild handler.
            _subscriptionManager.Subscribe<EccentricityTestReadingAddedEvent>(this, OnReadingsChanged);
            _subscriptionManager.Subscribe<EccentricityTestReadingRemovedEvent>(this, OnReadingsChanged);
            _subscriptionManager.Subscribe<EccentricityPointLoadChangedEvent>(this, OnLoadChanged);
            _subscriptionManager.Subscribe<EccentricityPointTareChangedEvent>(this, OnTareChanged);
            _subscriptionManager.Subscribe<TestIndicationConfirmedEvent>(this, OnIndicationConfirmed);
            _subscriptionManager.Subscribe<TestIndicationConfirmResetEvent>(this, OnIndicationConfirmReset);

            var stateConfiguration = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
            _testId = stateConfiguration.TestId;

            // The unit of measure must be known before PopulateReadings, because each entry is
            // built with it.
            var result = await _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);
            _unitOfMeasure = result.Value;

            // The operator receives the live collection while it is still empty; AddReading later
            // subscribes each new entry to it.
            _indicationsStateOperator.SetElementsCollection(Indications);

            var queryResult = await _courier.Send(new GetEccentricityTestPointQuery { TestId = _testId }, cancellationToken).ConfigureAwait(true);
            var eccentricityTestPoint = queryResult.Value;
            await PopulateReadings(eccentricityTestPoint.TestPoint.Readings, cancellationToken).ConfigureAwait(true);
            // Only a point with tare on is locked here; with tare off the entries stay as built.
            if (eccentricityTestPoint.UseTare)
            {
                EvaluateTare(true, IsReadonly);
            }
        }

        private Task OnTareChanged(EccentricityPointTareChangedEvent data, CancellationToken cancellationToken)
        {
            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            EvaluateTare(data.UseTare, IsReadonly);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Example: with tare on and an editable screen, entry 0 becomes read-only, its direct
        /// connection is turned off and it is confirmed. With tare off and an editable screen, it
        /// becomes editable, its direct connection is turned on and confirmed is set to false,
        /// which clears any earlier confirmation. Entries after the first are not touched.
        /// </summary>
        private void EvaluateTare(bool useTare, bool isReadonly = false)
        {
            _useTare = useTare;
            // The first entry is locked whenever tare is used or the screen is read-only. With no
            // entries there is nothing to lock.
            if (Indications.Count == 0)
            {
                return;
            }

            Indications[0].Indication.IsReadonly = isReadonly || useTare;

            Indications[0].DirectConnectionEnabled.Populate(!(isReadonly || useTare));
            // Only ValueToView is passed here, whereas SetIndicationConfirmedValue also passes
            // AfterChange.
            Indications[0].IsConfirmed.Populate(useTare, ValueChangeEvents.ValueToView);
        }

        /// <summary>
        /// Applies read-only to every entry, including the first, and stores the setting for later
        /// rebuilds. It does not reapply the tare lock, so the handlers here call EvaluateTare
        /// after it.
        /// </summary>
        public void SetReadonly(bool isReadOnly)
        {
            foreach (var indication in Indications)
            {
                indication.Indication.IsReadonly = isReadOnly;
            }

            IsReadonly = isReadOnly;
        }

        private async Task PopulateReadings(IEnumerable<EccentricityTestReadingDto> readings, CancellationToken cancellationToken)
        {
            // Old entries are unhooked and disposed before the collection is cleared, so none of
            // them stays wired to this model.
            foreach (var indication in Indications)
            {
                DisposeReading(indication);
            }

            Indications.Clear();
            // Readings are turned into an array only once; input that is already an array is used
            // as it is.
            var eccentricityTestReadings = readings as EccentricityTestReadingDto[] ?? readings.ToArray();
            // Reading numbers start at 1, so reading n is array element n-1.
            for (var readingNumber = 1; readingNumber <= eccentricityTestReadings.Length; readingNumber++)
            {
                var reading = eccentricityTestReadings.ElementAt(readingNumber - 1);
                var viewModel = new EccentricityTestIndicationViewModel(
                    Logger,
                    _dataValidator,
                    _courier,
                    _subscriptionManager,
                    _visualizationService,
                    _auditabilityDialogFactory,
                    _directConnectionService,
                    _translations,
                    _unitOfMeasure,
                    reading.Indication.GetValueOrDefault(),
                    reading.Deviation.GetValueOrDefault(),
                    reading.ReadingId
                );

                // Each entry is initialized before AddReading wires its events and validation.
                await viewModel.Initialize(cancellationToken).ConfigureAwait(true);
                AddReading(viewModel);
            }

            // The flag is recomputed once, after the whole list is built, rather than once per
            // entry.
            UpdateAllIndicationsConfirmed();
        }

        private void OnIndicationGotFocus(object sender, EventArgs e)
        {
            // The cast throws if sender is not an entry; this handler is attached only to entries,
            // in AddReading.
            var indication = (EccentricityTestIndicationViewModel)sender;
            ReadingGotFocus?.Invoke(this, new ReadingGotFocusEventArgs { Position = indication.Id.ReadingNo });
        }

        private void OnIndicationMouseEnter(object sender, EventArgs e)
        {
            // A missing DirectConnectionEnabled property is reported as false.
            if (!(sender is EccentricityTestIndicationViewModel indication)) return;

            ReadingMouseEntered?.Invoke(this, new ReadingMouseEnteredEventArgs
            {
                Position = indication.Id.ReadingNo,
                DirectConnectionEnabled = indication.DirectConnectionEnabled?.Value ?? false
            });
        }

        private Task OnIndicationConfirmed(TestIndicationConfirmedEvent data, CancellationToken cancellationToken)
        {
            // A null event passes on a null reading id.
            return SetIndicationConfirmedValue(data?.ReadingId, true);
        }

        private Task OnIndicationConfirmReset(TestIndicationConfirmResetEvent data, CancellationToken cancellationToken)
        {
            return SetIndicationConfirmedValue(data?.ReadingId, false);
        }

        private Task SetIndicationConfirmedValue(TestReadingId readingId, bool value)
        {
            // A null reading id gives a null test id here; that does not match a test id that has
            // been set, so the event is dropped.
            if (readingId?.PointId.TestId != _testId)
            {
                return Task.CompletedTask;
            }

            // An id that is not in the list leaves indication null, and nothing changes.
            var indication = Indications.FirstOrDefault(x => x.Id == readingId);

            // Read-only entries keep their confirmation state, so neither tare-locked entries nor
            // a read-only screen can be changed by confirm or reset events. The change is raised,
            // so that all indications confirmed follows it.
            if (indication != null && !indication.Indication.IsReadonly)
            {
                indication.IsConfirmed.Populate(value, ValueChangeEvents.ValueToView | ValueChangeEvents.AfterChange);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Added and removed reading events both arrive here and carry the current readings, so the
        /// list is rebuilt from them without a query.
        /// </summary>
        private async Task OnReadingsChanged(EccentricityPointReadingsChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (_testId != data.PointId.TestId)
            {
                return;
            }

            await PopulateReadings(data.CurrentReadings, cancellationToken).ConfigureAwait(true);
            // Read-only is applied before the cached tare lock; in the other order,
            // SetReadonly(false) would unlock the first entry again.
            SetReadonly(IsReadonly);
            if (_useTare)
            {
                EvaluateTare(true, IsReadonly);
            }
        }

        private async Task OnLoadChanged(EccentricityPointLoadChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (_testId != data.PointId.TestId)
            {
                return;
            }

            // Unlike the reading events, the point is queried again here. Its UseTare value then
            // goes to EvaluateTare, so the lock can be turned off as well as on.
            var queryResult = await _courier.Send(new GetEccentricityTestPointQuery { TestId = _testId }, cancellationToken).ConfigureAwait(true);
            var eccentricityTestPoint = queryResult.Value;
            await PopulateReadings(eccentricityTestPoint.TestPoint.Readings, cancellationToken).ConfigureAwait(true);
            SetReadonly(IsReadonly);
            EvaluateTare(eccentricityTestPoint.UseTare, IsReadonly);
        }

        /// <summary>
        /// Drops every event subscription and disposes the entries but leaves them in the list, and
        /// always reports success.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            _subscriptionManager.UnsubscribeAllSubscriptions(this);
            foreach (var indication in Indications)
            {
                DisposeReading(indication);
            }

            return Task.FromResult(true);
        }

        public Task Restart(CancellationToken cancellationToken)
        {
            // Manual editing and direct connection are turned back on for every entry, including a
            // tare-locked first entry.
            foreach (var point in Indications)
            {
                point.ManualEditEnabled.Populate(true, ValueChangeEvents.ValueToView);
                point.DirectConnectionEnabled.Populate(true, ValueChangeEvents.ValueToView);
            }

            // Focus state and tracking are cleared before the edit-enabled subscriptions are
            // renewed.
            ResetFocusedIndications?.Execute(null);
            TrackingNavigationBehavior.ResetTracking();
            _indicationsStateOperator.ResubscribeToEditEnabledEvents();
            return Task.CompletedTask;
        }

        private void AddReading(EccentricityTestIndicationViewModel indication)
        {
            if (indication == null)
            {
                return;
            }

            Indications.Add(indication);

            indication.GotFocus += OnIndicationGotFocus;
            indication.MouseEnter += OnIndicationMouseEnter;
            indication.IsConfirmed.AfterChange += HandleIsConfirmedChange;
            // Unsubscribing first asks the operator to drop any earlier edit-enabled subscription
            // for this entry before a new one is made.
            _indicationsStateOperator.UnsubscribeFromEditEnabledEvents(indication);
            _indicationsStateOperator.SubscribeToEditEnabledEvents(indication);

            // Each entry joins this model's validation; DisposeReading removes it again.
            AddValidables(indication);
        }

        /// <summary>
        /// Undoes each registration AddReading made, then disposes the entry.
        /// </summary>
        private void DisposeReading(EccentricityTestIndicationViewModel indication)
        {
            if (indication == null)
            {
                return;
            }

            RemoveValidables(indication);
            _indicationsStateOperator.UnsubscribeFromEditEnabledEvents(indication);
            indication.GotFocus -= OnIndicationGotFocus;
            indication.MouseEnter -= OnIndicationMouseEnter;
            indication.IsConfirmed.AfterChange -= HandleIsConfirmedChange;
            indication.Dispose();
        }

        private void HandleIsConfirmedChange(object sender, AfterChangeEventArgs e)
        {
            UpdateAllIndicationsConfirmed();
        }

        private void UpdateAllIndicationsConfirmed()
        {
            // When the first entry's direct connection is on, every entry must be confirmed. When
            // it is off or missing, the last entry in the list is left out. Example: with five
            // entries and the first one's direct connection off, only entries one to four are
            // checked. With no entries, All over an empty sequence gives true.
            var firstDirectConnection = Indications.FirstOrDefault()?.DirectConnectionEnabled;
            var skipLast = firstDirectConnection != null && firstDirectConnection.Value ? 0 : 1;
            AllIndicationsConfirmed.SetValue(
                Indications.Reverse().Skip(skipLast).All(x => x.IsConfirmed.Value),
                default(ValueChangeEvents));
            // Validate runs after every recompute, so the validation state follows the flag.
            Validate();
        }

        /// <summary>
        /// _isDisposed turns a second call into a no-op for this class, while base.Dispose is still
        /// called each time.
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
                        DisposeReading(indication);
                    }

                    // Unsubscribing at the end stops event handlers from rebuilding the list once
                    // its entries are disposed.
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
