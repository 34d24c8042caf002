/*
 * Drives the linearity test execution screen by reading the current test id from the workflow
 * state, loading one indication view model per reading of that test, and keeping
 * AllIndicationsConfirmed in step with their confirmation state. Initialize must run first,
 * because it sets the test id and unit of measure that LoadIndications and the event handlers
 * depend on. Confirmation reaches this class two ways: through bus events handled here, and
 * through each indication's IsConfirmed AfterChange event. Both paths end in
 * UpdateAllIndicationsConfirmed. Indications are torn down through DisposeIndication on reload, on
 * Save and on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Services.Indications.Editing;
using NorreRo.Core.Common;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.ScreenElements;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.Linearity.ViewModel
{
    public class LinearityTestExecutionViewModel : HubValidableModel, IScreenElement, IRestartableScreenElement
    {
        /// <summary>
        /// The validator, dialog factory, visualization and direct connection services and
        /// translations are passed on to every indication view model that LoadIndications builds;
        /// the courier and subscription manager are also used directly here.
        /// </summary>
        private readonly IDataValidator<AuditableLinearityTestPointReadingCandidate> _dataValidator;
        private readonly IRequestCourier _courier;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IVisualizationService _visualizationService;
        private readonly IDirectConnectionService _directConnectionService;
        /// <summary>
        /// Receives the sorted indication collection and one edit-enabled subscription per
        /// indication; DisposeIndication removes each subscription and Restart renews them.
        /// </summary>
        private readonly IIndicationsEditableStateOperator<LinearityTestIndicationViewModel> _indicationsStateOperator;
        private readonly LinearityTranslations _translations;
        /// <summary>
        /// Set in Initialize from the workflow state; it is the key of the indications query and
        /// filters out confirmation events of other tests.
        /// </summary>
        private TestId _testId;
        /// <summary>
        /// Filled by the weighing device query in Initialize and handed to each indication at
        /// construction, so it must be loaded before LoadIndications runs.
        /// </summary>
        private MassUnitOfMeasure _unitOfMeasure;
        /// <summary>
        /// Null until the first LoadIndications finishes; Save and Dispose check for that.
        /// </summary>
        private IReadOnlyCollection<LinearityTestIndicationViewModel> _indications;
        private bool _isDisposed;
        
        /// <summary>
        /// The setter raises PropertyChanged, so bindings refresh whenever a reload swaps in a
        /// whole new collection.
        /// </summary>
        public IReadOnlyCollection<LinearityTestIndicationViewModel> Indications 
        {
            get => _indications;
            private set
            {
                _indications = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Never edited by the user here: UpdateAllIndicationsConfirmed writes it after every load
        /// and every confirmation change.
        /// </summary>
        public IViewModelProperty<bool> AllIndicationsConfirmed { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Required);

        #region Commands

        public ICommand ResetFocusedIndications { get; set; }
        
        public string ResetFocusedIndicationsName => "ResetFocusedIndications";
        #endregion

        public LinearityTestExecutionViewModel(ILogger logger,
            IDataValidator<AuditableLinearityTestPointReadingCandidate> dataValidator,
            IRequestCourier courier,
            IWorkflowStateHook workflowStateHook,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            IVisualizationService visualizationService,
            IIndicationsEditableStateOperator<LinearityTestIndicationViewModel> indicationsStateOperator,
            LinearityTranslations translations) 
            : base(logger, translations)
        {
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _indicationsStateOperator = indicationsStateOperator ?? throw new ArgumentNullException(nameof(indicationsStateOperator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            
            // Dispose removes both registrations again, so these calls and those removals must
            // stay paired.
            AddValidables(AllIndicationsConfirmed);
            AddNotifiables(AllIndicationsConfirmed);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The test id is read before the subscriptions below are made, because their handlers
            // compare against it.
            var state = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
            _testId = state.TestId;
            
            #region Events
            // Any change in the number of points rebuilds the whole indication list; the event's
            // contents are ignored.
            _eventSubscriptionManager.Subscribe<LinearityPointsNumberChangedEvent>(this, (args, ct) => LoadIndications(ct));
            _eventSubscriptionManager.Subscribe<TestIndicationConfirmedEvent>(this, OnIndicationConfirmed);
            _eventSubscriptionManager.Subscribe<TestIndicationConfirmResetEvent>(this, OnIndicationConfirmReset); 
            #endregion
            
            // Loaded before LoadIndications because every indication is constructed with this
            // unit.
            var unitOfMeasureResult = await _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken)
                .ConfigureAwait(false);
            _unitOfMeasure = unitOfMeasureResult.Value;

            await LoadIndications(cancellationToken).ConfigureAwait(false);
        }

        private async Task LoadIndications(CancellationToken cancellationToken)
        {
            // Old view models are disposed first. This detaches their confirmation handlers,
            // validables and edit-enabled subscriptions, so they stop feeding
            // AllIndicationsConfirmed and validation once the list is replaced.
            if (Indications != null && Indications.Any())
            {
                foreach (var indication in Indications)
                {
                    DisposeIndication(indication);
                }
            }

            // ConfigureAwait(true) here and below resumes on the context captured at each await,
            // unlike the false used in Initialize. The view models are therefore built, and
            // Indications assigned, on that context.
            var indicationsResult = await _courier.Send(new GetLinearityIndicationsQuery
            {
                Id = _testId
            }, cancellationToken).ConfigureAwait(true);

            // All indications are initialized concurrently, and each is wired to
            // HandleIsConfirmedChange, the state operator and validation only after its own
            // Initialize completes. The sort by PointNo turns points returned as 3, 1, 2 into 1,
            // 2, 3. UpdateAllIndicationsConfirmed relies on that order when it treats the last
            // item as the highest point.
            var indications = (await Task.WhenAll(indicationsResult.Value.Select(async x =>
                {
                    var viewModel = new LinearityTestIndicationViewModel(Logger,
                        _dataValidator,
                        _courier,
                        _eventSubscriptionManager,
                        _visualizationService,
                        _auditabilityDialogFactory,
                        _directConnectionService,
                        _translations,
                        x.Value,
                        _unitOfMeasure,
                        x.ReadingId);
                    await viewModel.Initialize(cancellationToken).ConfigureAwait(true);
                    viewModel.IsConfirmed.AfterChange += HandleIsConfirmedChange;
                    _indicationsStateOperator.SubscribeToEditEnabledEvents(viewModel);
                    AddValidables(viewModel);
                    return viewModel;
                })).ConfigureAwait(true))
                .OrderBy(x => x.Id.PointId.PointNo) // order by pointNo to ensure always proper order
                .ToList();

            // The new list is assigned before the state operator and the flag see it, so
            // UpdateAllIndicationsConfirmed reads the fresh collection.
            Indications = indications;
            _indicationsStateOperator.SetElementsCollection(indications);
            UpdateAllIndicationsConfirmed();
        }
        
        /// <summary>
        /// A null pointId switches every indication; otherwise only the indication with a matching
        /// point id is switched, and no match does nothing. SingleOrDefault throws if two
        /// indications share the point id.
        /// </summary>
        public void SetReadonly(bool isReadonly, TestPointId pointId = null)
        {
            if (pointId == null)
            {
                foreach (var indication in Indications)
                {
                    indication.SetReadonly(isReadonly);
                }
            }
            else
            {
                var indication = Indications.SingleOrDefault(ind => ind.Id.PointId == pointId);
                indication?.SetReadonly(isReadonly);
            }
        }

        #region Events
        private Task OnIndicationConfirmed(TestIndicationConfirmedEvent data, CancellationToken cancellationToken)
        {
            return SetIndicationConfirmedValue(data?.ReadingId, true);
        }

        private Task OnIndicationConfirmReset(TestIndicationConfirmResetEvent data, CancellationToken cancellationToken)
        {
            return SetIndicationConfirmedValue(data?.ReadingId, false);
        }
        
        private Task SetIndicationConfirmedValue(TestReadingId readingId, bool value)
        {
            // Confirmation events for readings of another test are dropped here without touching
            // any indication.
            if (readingId?.PointId.TestId != _testId)
            {
                return Task.CompletedTask;
            }

            // An unknown reading id within this test is silently ignored. The change is raised, so
            // that all indications confirmed follows it.
            var indication = Indications.FirstOrDefault(x => x.Id == readingId);
            indication?.IsConfirmed.Populate(value, ValueChangeEvents.AfterChange);
            return Task.CompletedTask;
        }
        #endregion

        /// <summary>
        /// Re-enables both manual edit and direct connection on every indication, then runs the
        /// focus-reset command if one has been assigned. It also resets navigation tracking and
        /// renews the state operator's subscriptions. Confirmation flags are left as they are.
        /// </summary>
        public Task Restart(CancellationToken cancellationToken)
        {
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
        /// Tears down the indications and every event subscription of this view model, then reports
        /// success. It stores nothing itself, and the disposed view models remain in Indications.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            if (Indications != null)
            {
                foreach (var indication in Indications)
                {
                    DisposeIndication(indication);
                }
            }

            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Reverses each wiring step LoadIndications applied to one indication, then disposes it; a
        /// null entry is skipped.
        /// </summary>
        private void DisposeIndication(LinearityTestIndicationViewModel indication)
        {
            if (indication == null)
            {
                return;
            }
            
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
            // The first indication's direct connection flag, or false for an empty list, decides
            // whether the highest point counts.
            var dcEnabled = Indications.FirstOrDefault()?.DirectConnectionEnabled ?? false;
            // With fewer than two indications the flag is true. Otherwise the list is reversed,
            // and when direct connection is off its first item, the highest point, is skipped. For
            // points 1, 2, 3 with direct connection off, only 2 and 1 must be confirmed; with it
            // on, all three must be.
            AllIndicationsConfirmed.SetValue(Indications.Count < 2 || Indications.Reverse().Skip(!dcEnabled ? 1 : 0).All(x => x.IsConfirmed.Value), ValueChangeEvents.Default);
            // Validation reruns after every update, so the validation result follows the new flag
            // value.
            Validate();
        }
        
        protected override void Dispose(bool disposing)
        {
            // The guard runs the cleanup only once, however often Dispose is called, while
            // base.Dispose is reached on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(AllIndicationsConfirmed);
                    RemoveNotifiables(AllIndicationsConfirmed);
                    
                    if (Indications != null)
                    {
                        foreach (var indication in Indications)
                        {
                            DisposeIndication(indication);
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
