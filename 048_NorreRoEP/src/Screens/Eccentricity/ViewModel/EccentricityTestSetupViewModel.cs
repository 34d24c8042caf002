/*
 * Runs the eccentricity test setup screen, which holds the test load, the tare flag, the platform
 * shape, the weight location and the receptor position of the current test. Initialize reads the
 * test id from the workflow state and loads the unit of measure and the saved setup through the
 * mediator. It then sets up the test load editor, subscribes to domain events, fills the
 * properties and adds the validation rules. User edits leave as mediator commands from
 * before-change handlers, and events for the same test write confirmed values back or lock fields.
 * Save and Dispose drop the event subscriptions.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Common.Application.TestLoad.Queries;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.Eccentricity.ViewModel
{
    public class EccentricityTestSetupViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Guards Dispose so the managed cleanup runs at most once, however many times Dispose is
        /// called.
        /// </summary>
        private bool _isDisposed;

        private readonly IMediator _mediator;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;

        private readonly EccentricityTranslations _translations;
        
        /// <summary>
        /// Set in Initialize. Every event handler compares an incoming event's test id against it,
        /// and every command carries it, so before Initialize they use the default value.
        /// </summary>
        private TestId _testId;
        /// <summary>
        /// The point id built from _testId with point number 1; the test load editor reads and
        /// writes its load through this one point.
        /// </summary>
        private TestPointId _testPointId;

        #region View Model Properties

        public ITestLoadViewModel<AuditableEccentricityTestLoadCandidate> TestLoad { get; }

        public ViewModelProperty<bool> UseTare { get; } = new ViewModelProperty<bool>();

        public ViewModelProperty<PlatformShape> Shape { get; } = new ViewModelProperty<PlatformShape>();

        /// <summary>
        /// Not registered as a validable and given no rule; it is cleared when the setup is loaded
        /// and whenever a shape change arrives.
        /// </summary>
        public NumericViewModelProperty<int> WeightLocation { get; } = new NumericViewModelProperty<int>();

        public ViewModelProperty<Position> Position { get; } = new ViewModelProperty<Position>();

        #endregion
        
        public EccentricityTestSetupViewModel(ILogger logger,
            ITestLoadViewModel<AuditableEccentricityTestLoadCandidate> testLoadViewModel,
            IMediator mediator, 
            IWorkflowStateHook workflowStateHook, 
            IAnyEventSubscriptionManager subscriptionManager, 
            EccentricityTranslations translations) : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            TestLoad = testLoadViewModel ?? throw new ArgumentNullException(nameof(testLoadViewModel));
            TestLoad.ToolTip = ChangeableString.Create(_translations, x => x.TestLoadHint);
            // With only the minimum clip on, a typed load below the minimum is raised to it, while
            // a load above the maximum is left as typed.
            TestLoad.ClipValueToMin = true;
            TestLoad.ClipValueToMax = false;
            TestLoad.ClipValueToMinMax = false;
            TestLoad.AddTranslations(translations);
            
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));

            // Only these three take part in the model's validation; the rules for Position and
            // Shape are attached later in Initialize, after their values are filled.
            AddValidables(TestLoad, Position, Shape);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Expects the workflow to hold a TestWorkflowState keyed by TestId; the screen's whole
            // identity comes from this state.
            var state = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
            _testId = state.TestId;
            _testPointId = TestPointId.Create(_testId, 1).Value;

            var massUnitOfMeasureResult =
                await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken)
                    .ConfigureAwait(false);
            // Reading Value assumes the query succeeded, since a failed CSharpFunctionalExtensions
            // result throws when its Value is read.
            var massUnitOfMeasure = massUnitOfMeasureResult.Value;

            var testSetup = await _mediator.Send(new GetEccentricityTestSetupQuery { Id = _testId }, cancellationToken)
                .ConfigureAwait(false);

            // The command template carries only the test id. The test load editor gets it along
            // with the point, the unit, the query for the current load and the weight set query,
            // and listens for load change events of the given type.
            await TestLoad.Initialize<EccentricityPointLoadChangedEvent>(
                _testPointId, 
                massUnitOfMeasure, 
                new SetEccentricityTestLoadCommand<AuditableEccentricityTestLoadCandidate>
                {
                    TestLoad = new AuditableEccentricityTestLoadCandidate
                    {
                        TestId = _testId,
                    } 
                }, 
                new GetEccentricityTestLoadQuery(_testPointId),
                new GetSelectedWeightSetsQuery(),
                cancellationToken).ConfigureAwait(true);

            // Each subscription is registered with this instance as owner, so a single
            // UnsubscribeAllSubscriptions(this) in Save or Dispose removes all five.
            _subscriptionManager.Subscribe<EccentricityPointTareChangedEvent>(this, OnTareChanged);
            _subscriptionManager.Subscribe<EccentricityPointPlatformShapeChangedEvent>(this, OnShapeChanged);
            _subscriptionManager.Subscribe<EccentricityPointReceptorChangedEvent>(this, OnReceptorChanged);
            _subscriptionManager.Subscribe<EccentricityPointTestSetupLockedEvent>(this, OnLoadLocked);
            _subscriptionManager.Subscribe<EccentricityPointTestSetupUnlockedEvent>(this, OnLoadUnlocked);
            
            // Filling the data before the rules are added means the rules are applied to the
            // loaded values rather than to defaults.
            InitializeTestSetupData(testSetup);

            // A shape passes only if it is neither Unknown nor Other, and a position passes only
            // if it is not Unknown.
            Shape.Must(x => !x.In(PlatformShape.Unknown, PlatformShape.Other), 
                ChangeableString.Create(_translations, x => x.PlatformShapeRequired));
            Position.Must(x => x != PRIRONOR.Certificates.Shared.Enums.Position.Unknown, 
                ChangeableString.Create(_translations, x => x.FrontOfThePlatformRequired));
        }

        private void InitializeTestSetupData(EccentricityTestSetupResponse testSetup)
        {
            WeightLocation.SetValue(null);
            Shape.Populate(testSetup.Shape);
            Position.Populate(testSetup.Receptor);
            
            // The saved load is shown as is, and a load already locked on the server opens as
            // read-only.
            TestLoad.SetTestLoad(testSetup.TestLoad.Value);
            TestLoad.IsReadonly = testSetup.TestLoad.Locked;

            // Weight changes are offered only for a test in progress whose source is neither Sfr
            // nor ManCon; for example, InProgress with source Sfr gives false, and any other state
            // gives false whatever the source.
            TestLoad.IsWeightChangeAvailable = testSetup.State == TestState.InProgress && 
                                               testSetup.Source != TestSource.Sfr &&
                                               testSetup.Source != TestSource.ManCon;
            UseTare.Populate(testSetup.UseTare);
            
            // The before-change handlers are attached only after the Populate calls above, so the
            // loaded values are not sent back as commands.
            UseTare.BeforeChange += TareOnBeforeChange;
            Shape.BeforeChange += ShapeOnBeforeChange;
            Position.BeforeChange += PositionOnBeforeChange;

        }

        /// <summary>
        /// Covers the four editable fields; WeightLocation is left untouched.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            TestLoad.IsReadonly = readOnly;
            Shape.IsReadonly = readOnly;
            Position.IsReadonly = readOnly;
            UseTare.IsReadonly = readOnly;
        }

        /// <summary>
        /// Events for other tests are ignored. For this test every editable field is frozen, and
        /// Position is disabled through IsEnabled rather than IsReadonly.
        /// </summary>
        private Task OnLoadLocked(EccentricityPointTestSetupLockedEvent data, CancellationToken cancellationToken)
        {
            if (data is null) throw new ArgumentNullException(nameof(data));

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            TestLoad.IsWeightChangeAvailable = false;
            TestLoad.IsReadonly = true;
            UseTare.IsReadonly = true;
            Shape.IsReadonly = true;
            Position.IsEnabled = false;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlocking re-enables only Position; the test load, tare and shape keep the read-only
        /// state the lock gave them.
        /// </summary>
        private Task OnLoadUnlocked(EccentricityPointTestSetupUnlockedEvent data, CancellationToken cancellationToken)
        {
            if (data is null) throw new ArgumentNullException(nameof(data));

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }
            
            Position.IsEnabled = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs from the property's before-change event with the value about to be set. The command
        /// is sent without the property waiting for it to finish. A position the test does not take
        /// (None) is refused by the command; the change stays on the field, whose rule shows it.
        /// </summary>
        private async void PositionOnBeforeChange(object sender, BeforeChangeEventArgs<Position> e)
        {
            try
            {
                // Only DomainModelException is caught here; any other exception type from the
                // command is not handled in this method.
                await _mediator.Send(new SetEccentricityPlatformPositionCommand
                {
                    TestId = _testId,
                    Position = e.NewValue,
                }).ConfigureAwait(true);
            }
            catch (DomainModelException)
            {
            }
        }

        /// <summary>
        /// Sends the new tare choice for the test; unlike the shape and position handlers it has no
        /// catch, so a refused command is not absorbed here.
        /// </summary>
        private async void TareOnBeforeChange(object sender, BeforeChangeEventArgs<bool> e)
        {
            await _mediator.Send(new SetEccentricityPointTareCommand
            {
                TestId = _testId,
                UseTare = e.NewValue,
            }).ConfigureAwait(true);
        }

        /// <summary>
        /// A shape the test does not take (Unknown, Other) is refused by the command; the change stays on the
        /// field, whose rule shows it.
        /// </summary>
        private async void ShapeOnBeforeChange(object sender, BeforeChangeEventArgs<PlatformShape> e)
        {
            try
            {
                await _mediator.Send(new SetEccentricityPlatformShapeCommand
                {
                    TestId = _testId,
                    PlatformShape = e.NewValue,
                }).ConfigureAwait(true);
            }
            catch (DomainModelException)
            {
            }
        }

        #region Event Handlers

        /// <summary>
        /// The field is updated from the event rather than from the user's edit, so it tracks the
        /// stored state even when the change came from elsewhere.
        /// </summary>
        private Task OnTareChanged(EccentricityPointTareChangedEvent data, CancellationToken cancellationToken)
        {
            if (data is null) throw new ArgumentNullException(nameof(data));

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            // Populate is given ValueChangeEvents.AfterChange, which selects the change events for
            // this update instead of the default Populate used during setup.
            UseTare.Populate(data.UseTare, ValueChangeEvents.AfterChange);

            return Task.CompletedTask;
        }

        private Task OnShapeChanged(EccentricityPointPlatformShapeChangedEvent data, CancellationToken cancellationToken)
        {
            if (data is null) throw new ArgumentNullException(nameof(data));

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }
            // A new shape clears the weight location first; the cast picks the NumberInfo<int>
            // overload of Populate for the null value.
            WeightLocation.Populate((NumberInfo<int>)null);
            Shape.Populate(data.Shape);

            return Task.CompletedTask;
        }

        private Task OnReceptorChanged(EccentricityPointReceptorChangedEvent data, CancellationToken cancellationToken)
        {
            if (data is null) throw new ArgumentNullException(nameof(data));

            if (_testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            // Writes the confirmed receptor into Position whenever an event for this test arrives,
            // whatever the field held before.
            Position.Populate(data.Receptor);

            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Nothing is written here, because each edit was already sent as a command when it was
        /// made; Save only drops the event subscriptions and reports success.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            _subscriptionManager.UnsubscribeAllSubscriptions(this);
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when called with disposing true. It undoes the validables,
            // subscriptions and before-change handlers that the constructor and Initialize set up,
            // and base.Dispose is called in every case.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(TestLoad, Position, Shape);
                    TestLoad.Dispose();
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);

                    UseTare.BeforeChange -= TareOnBeforeChange;
                    Shape.BeforeChange -= ShapeOnBeforeChange;
                    Position.BeforeChange -= PositionOnBeforeChange;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
