/*
 * Tracks one lane's test progress on the work summary screen, moving through Static,
 * DynamicCalibration, Dynamic and Done. Initialize asks the mediator for the combined lane status
 * and maps it onto StaticTestStatus, DynamicTestsDone and State. After that, events from the
 * subscription manager move State forward: static tests finished for this lane and stage, and
 * article calibration finished. NextStateCommand starts the static-test workflow dialog. Event
 * subscriptions are made in the constructor and removed in Dispose.
 */
using System;
using System.Windows.Input;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Workflow.Tests;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.AWICC.Application.Events.Tests.DynamicTest;
using PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static;
using PRIRONOR.Certificates.AWICC.Application.Tests.Queries;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.WorkSummary.ViewModel.Models
{
    public class LaneModel : HubValidableModel, ILaneModel
    {
        /// <summary>
        /// Ensures the unsubscribe work in Dispose runs at most once.
        /// </summary>
        private bool _isDisposed;

        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly IMediator _mediator;
        private readonly ICertificateIdStorage _idStorage;

        private StaticTestStatus _staticTestStatus;
        private bool _dynamicTestsDone;

        private RelayCommand<int> _showResultsCommand;
        private RelayCommand _nextStateCommand;
        /// <summary>
        /// Starts as the constructor's articlesCalibrated argument and is set to true by
        /// OnDynamicCalibrationFinished. Nothing in this class sets it back to false.
        /// </summary>
        private bool _dynamicCalibrationFinished;

        private LaneTestState _state;
        private readonly bool _externalScale;
        private readonly CertificateStage _stage;
        private readonly IWorkflowRuntime _workflowRuntime;

        public int LaneNo { get; }

        /// <summary>
        /// The backing field starts as the null broker instance, and the setter rejects null, so
        /// this property never returns null.
        /// </summary>
        public IViewInteractionBroker ViewInteractionBroker
        {
            get => _viewInteractionBroker;
            set => _viewInteractionBroker = value ?? throw new ArgumentNullException(nameof(ViewInteractionBroker));
        }

        /// <summary>
        /// The setter returns early on an equal value, so PropertyChanged is raised only on a real
        /// change. DynamicTestsDone and State follow the same rule.
        /// </summary>
        public StaticTestStatus StaticTestStatus
        {
            get => _staticTestStatus;
            private set
            {
                if (_staticTestStatus == value)
                    return;

                _staticTestStatus = value;
                RaisePropertyChanged();
            }
        }

        public bool DynamicTestsDone
        {
            get => _dynamicTestsDone;
            private set
            {
                if (_dynamicTestsDone == value)
                    return;

                _dynamicTestsDone = value;
                RaisePropertyChanged();
            }
        }

        public int ConveyorCount { get; }

        /// <summary>
        /// Created lazily on first access. It can execute only for conveyor ids 1 to ConveyorCount,
        /// and only while State is Done. For example, with ConveyorCount 2, ids 1 and 2 are
        /// enabled, while 0 and 3 are not.
        /// </summary>
        public ICommand ShowResultsCommand =>
            _showResultsCommand ?? (_showResultsCommand = new RelayCommand<int>(ShowResults, x => x > 0 && x <= ConveyorCount && State == LaneTestState.Done ));

        private void ShowResults(int conveyorId)
        {
        }

        /// <summary>
        /// Enabled while State is Static or DynamicCalibration. It calls Next with a default
        /// CancellationToken, which can never be cancelled.
        /// </summary>
        public ICommand NextStateCommand =>
            _nextStateCommand ?? (_nextStateCommand = new RelayCommand(() => Next(default), 
                                                           () => State == LaneTestState.Static || State == LaneTestState.DynamicCalibration));
        
        public LaneTestState State
        {
            get => _state;
            private set
            {
                if (value == _state)
                    return;

                _state = value;
                RaisePropertyChanged();
            }
        }

        private IViewInteractionBroker _viewInteractionBroker = InteractionBroker.NullViewInteractionBroker.Instance;



        /// <summary>
        /// Every argument except logger is checked for null. The lane number and conveyor count are
        /// copied from laneInfo at this point and never change afterwards.
        /// </summary>
        public LaneModel(LaneInfo laneInfo, 
            bool externalScale,
            bool articlesCalibrated,
            CertificateStage stage,
            IWorkflowRuntime workflowRuntime,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            IMediator mediator,
            ICertificateIdStorage idStorage,
            ILogger logger) : base(logger)
        {
            if (laneInfo == null)
                throw new ArgumentNullException(nameof(laneInfo));

            LaneNo = laneInfo.LaneNo;
            ConveyorCount = laneInfo.Conveyors.Count;
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _idStorage = idStorage ?? throw new ArgumentNullException(nameof(idStorage));

            _externalScale = externalScale;
            // Article calibration may already be finished before this lane is built, which lets
            // Initialize and OnStaticTestsDone skip DynamicCalibration.
            _dynamicCalibrationFinished = articlesCalibrated;

            _stage = stage;

            _workflowRuntime = workflowRuntime ?? throw new ArgumentNullException(nameof(workflowRuntime));

            SubscribeEvents();
        }

        /// <summary>
        /// True for both Done and External, so tests run outside this program count as finished.
        /// </summary>
        public bool StaticTestsFinished => StaticTestStatus == StaticTestStatus.Done ||
                                           StaticTestStatus == StaticTestStatus.External;


        /// <summary>
        /// Statuses other than Pending, External or Done throw NotSupportedException.
        /// ConfigureAwait(true) resumes the method on the captured synchronization context before
        /// the property setters raise PropertyChanged. Example: static External, dynamic Pending
        /// and articlesCalibrated false result in State DynamicCalibration.
        /// </summary>
        public override async System.Threading.Tasks.Task Initialize(System.Threading.CancellationToken cancellationToken)
        {
            var status = await _mediator.Send(new GetCombinedLaneStatusQuery
            {
                LaneNo = LaneNo, 
                Stage = _stage
            }, cancellationToken).ConfigureAwait(true);
                        
            StaticTestStatus = status.StaticTestStatus switch
            {
                TestStatus.Pending => StaticTestStatus.Pending,
                TestStatus.External => StaticTestStatus.External,
                TestStatus.Done => StaticTestStatus.Done,
                _ => throw new NotSupportedException($"{nameof(StaticTestStatus)} = {status.StaticTestStatus}")
            };

            // External counts as done for the dynamic tests as well.
            DynamicTestsDone = status.DynamicTestStatus switch
            {
                TestStatus.Pending => false,
                TestStatus.External => true,
                TestStatus.Done => true,
                _ => throw new NotSupportedException($"{nameof(status.DynamicTestStatus)} = {status.DynamicTestStatus}")
            };

            // Static tests done here or externally both move the lane on; the next state depends
            // on whether dynamic tests are done and whether article calibration is finished.
            if(StaticTestStatus == StaticTestStatus.Done || StaticTestStatus == StaticTestStatus.External)
                State = DynamicTestsDone ? LaneTestState.Done
                    : _dynamicCalibrationFinished ? LaneTestState.Dynamic : LaneTestState.DynamicCalibration;
            else
                State = LaneTestState.Static;
        }

        /// <summary>
        /// Only Static leads to an action, which starts the static tests. Every other state throws
        /// InvalidOperationException.
        /// </summary>
        private System.Threading.Tasks.Task Next(System.Threading.CancellationToken cancellationToken)
        {
            switch (State)
            {
                case LaneTestState.Static:
                    return StartStaticTests(cancellationToken);
                default:
                    throw new InvalidOperationException("Invalid state transition");
            }
        }

        /// <summary>
        /// Runs the "STATIC-TESTS" dialog for this lane and stage, using the stored certificate id.
        /// State is not changed here. In this class it moves on only in Initialize and in the two
        /// event handlers.
        /// </summary>
        private async System.Threading.Tasks.Task StartStaticTests(System.Threading.CancellationToken cancellationToken)
        {
            await _workflowRuntime.RunDialog(new LaneWorkflowState(_idStorage.GetCertificateId(), LaneNo, _stage), "STATIC-TESTS", cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// The static-tests event is filtered by this lane's number and stage. The calibration
        /// event has no filter, so one such event reaches every subscribed lane.
        /// </summary>
        private void SubscribeEvents()
        {
            _eventSubscriptionManager.Subscribe<StaticTestsFinishedForLaneEvent>(this,
                (ev, _) => OnStaticTestsDone(),
                (ev, _) => ev.LaneNo == LaneNo && ev.Stage == _stage);

            _eventSubscriptionManager.Subscribe<ArticlesCalibrationFinishedEvent>(this,
                (ev, _) => OnDynamicCalibrationFinished());
        }
        /// <summary>
        /// The flag is recorded even when State is not DynamicCalibration. That way a later
        /// OnStaticTestsDone goes straight to Dynamic.
        /// </summary>
        private System.Threading.Tasks.Task OnDynamicCalibrationFinished()
        {
            _dynamicCalibrationFinished = true;
            if (State == LaneTestState.DynamicCalibration)
                State = LaneTestState.Dynamic;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Sets StaticTestStatus to Done even when it was External. Example: DynamicTestsDone false
        /// and calibration finished give State Dynamic. The same case with calibration not finished
        /// gives DynamicCalibration.
        /// </summary>
        private System.Threading.Tasks.Task OnStaticTestsDone()
        {
            StaticTestStatus = StaticTestStatus.Done;
            State = DynamicTestsDone ? LaneTestState.Done
                : _dynamicCalibrationFinished ? LaneTestState.Dynamic : LaneTestState.DynamicCalibration;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Subscriptions are removed only on the first call with disposing true. base.Dispose runs
        /// on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
