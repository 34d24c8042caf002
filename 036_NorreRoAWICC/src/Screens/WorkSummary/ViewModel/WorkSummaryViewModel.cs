/*
 * Builds the work summary screen. On initialization it asks the mediator for the device, the
 * service options and the test status at the current stage, then creates, initializes and collects
 * one lane model per device lane. The lanes' own finished flags at initialization, and later the
 * static-tests-finished event, decide whether the command may open the dynamic test load
 * calibration workspace as a modal. Init(stage) must set the stage before the asynchronous Init
 * runs, or the queries and lane models use Preliminary. Disposal disposes the lanes and drops the
 * event subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.AWICC.Application.Certificate.Queries;
using PRIRONOR.Certificates.AWICC.Application.Device.Queries;
using PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static;
using PRIRONOR.Certificates.AWICC.Application.Tests.Queries;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.WorkSummary.ViewModel {
    public sealed class WorkSummaryViewModel : HubValidableWizardViewModel, IWorkSummaryViewModel {
        /// <summary>
        /// Guards the lane and subscription cleanup so that it runs at most once.
        /// </summary>
        private bool _isDisposed;
        private readonly IMediator _mediator;
        private readonly ILaneModelFactory _laneModelFactory;
        private readonly IDTLCWorkspaceFactory _dtlcWorkspaceFactory;
        private readonly IVisualizationService _visualizationService;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private RelayCommand _dtlcCommand;
        private readonly ObservableCollection<ILaneModel> _lanes = new ObservableCollection<ILaneModel>();
        /// <summary>
        /// The command is created on first access, and its CanExecute reads _anyStaticTestFinished.
        /// </summary>
        public ICommand DtlcCommand => _dtlcCommand ?? (_dtlcCommand = new RelayCommand(ShowDtlc, CanShowDtlc));
        /// <summary>
        /// The event handler sets this flag to true, and only the asynchronous Init can set it back
        /// to false.
        /// </summary>
        private bool _anyStaticTestFinished;

        private bool CanShowDtlc() {
            return _anyStaticTestFinished;
        }

        private void ShowDtlc() {
            var wsp = _dtlcWorkspaceFactory.CreateDTLCWorkspaceModel();
            _visualizationService.ShowModalWorkspace(wsp, null, true);
        }

        public WorkSummaryViewModel(ILogger logger, 
                                    IMediator mediator,
                                    ILaneModelFactory laneModelFactory,
                                    IDTLCWorkspaceFactory dtlcWorkspaceFactory,
                                    IVisualizationService visualizationService,
                                    IAnyEventSubscriptionManager eventSubscriptionManager)
        : base(logger, null) {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _laneModelFactory = laneModelFactory ?? throw new ArgumentNullException(nameof(laneModelFactory));
            _dtlcWorkspaceFactory = dtlcWorkspaceFactory ?? throw new ArgumentNullException(nameof(dtlcWorkspaceFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            // The handler sets only the flag. Nothing here notifies the command that its
            // CanExecute result has changed.
            _eventSubscriptionManager.Subscribe<StaticTestsFinishedForLaneEvent>(this, (ev, token) => {
                return TaskHelper.TaskFrom(() => {
                    _anyStaticTestFinished = true;
                });
            });
        }

        private ReadOnlyObservableCollection<ILaneModel> _lanesReadonly;

        /// <summary>
        /// The read-only wrapper is created once over _lanes, so lanes added later in Init show
        /// through it.
        /// </summary>
        public ReadOnlyCollection<ILaneModel> Lanes
            => _lanesReadonly ?? (_lanesReadonly = new ReadOnlyObservableCollection<ILaneModel>(_lanes));

        /// <summary>
        /// Stays Preliminary unless Init(stage) replaces it before initialization.
        /// </summary>
        public CertificateStage Stage { get; private set; } = CertificateStage.Preliminary;

        protected override async Task Init(CancellationToken cancellationToken) {
            // ConfigureAwait(true) keeps the continuations on the captured context, so the
            // observable lane collection is filled there.
            var device = await _mediator.Send(new GetAwiccDeviceQuery(), cancellationToken).ConfigureAwait(true);
            var options = await _mediator.Send(new GetAwiccServicesAndTolerancesQuery(), cancellationToken).ConfigureAwait(true);
            var status = await _mediator.Send(new GetTestsStatusQuery {Stage = Stage}, cancellationToken).ConfigureAwait(true);
            foreach (var laneInfo in device.Lanes) {
                // The scale flag is taken from the services bitmask. The calibration flag and the
                // stage are the same for every lane.
                var laneModel = _laneModelFactory.CreateLaneModel(laneInfo,
                                                                  options.Services.HasFlag(AwiccServices.Scale),
                                                                  status.DynamicArticlesCalibrated,
                                                                  Stage);
                laneModel.ViewInteractionBroker = this.ViewInteractionBroker;
                // Each lane is initialized before it is added, so the collection receives only
                // initialized lanes. A failure stops the loop and leaves the earlier lanes in
                // place.
                await laneModel.Initialize(cancellationToken).ConfigureAwait(true);
                _lanes.Add(laneModel);
            }

            // Recomputed from the lanes so that a screen opened after static tests finished still
            // enables the command, even though no event arrives for those tests.
            _anyStaticTestFinished = _lanes.Any(x => x.StaticTestsFinished);
            // Registers the lanes with the base class's validation.
            AddValidableElements(_lanes);
        }

        protected override Task<bool> Accept(CancellationToken cancellationToken) {
            // Accept always completes with true.
            return Task.FromResult(true);
        }

        public void Init(CertificateStage stage) {
            Stage = stage;
        }

        /// <summary>
        /// Lanes and subscriptions are released only on the first explicit dispose. The base
        /// dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (!_isDisposed) {
                if (disposing) {
                    foreach (var model in Lanes) {
                        model.Dispose();
                    }
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
