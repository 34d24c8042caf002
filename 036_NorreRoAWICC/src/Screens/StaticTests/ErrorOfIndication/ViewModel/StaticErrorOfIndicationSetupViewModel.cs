/*
 * Drives the setup step of a static error-of-indication test. It reads lane and conveyor numbers
 * from the workflow's sub-workflow state, fills the test-point count and its choices from an
 * SEOITestDto, and builds one test-load view model per load through a factory. The DTO-taking
 * Initialize must run before SetData or RestartTestPoints, because those use the cached state and
 * the list it builds. SetData copies current values and enabled flags onto the existing loads,
 * matched by position, while RestartTestPoints releases all loads and rebuilds them. Focus events
 * from each load are re-raised as FocusChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using NorreRo.AWICC.Screens.CommonElements.Factories;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;

using Castle.Core.Logging;

using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;

using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoadValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

using DomainEvent = PRIRONOR.Certificates.DDD.Core.Domain.Base.DomainEvent;

namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel
{
    public class StaticErrorOfIndicationSetupViewModel : HubValidableModel, IScreenElement
    {
        private bool _isDisposed;
        /// <summary>
        /// Unit handed to every test load built by InitTestLoads; it is set only by the DTO-taking
        /// Initialize, from the unit string.
        /// </summary>
        private MassUnitOfMeasure _uomEnum;
        private readonly IRequestCourier _courier;
        private readonly IDomainEventSubscriptionManager _eventSubscriptionManager;
        /// <summary>
        /// Cached by either Initialize; RestartTestPoints reads it without fetching it again, so an
        /// Initialize call must come first.
        /// </summary>
        private ProgressScreenSubWorkflowState _state;
        private readonly StaticErrorOfIndicationTranslations _translations;
        private readonly IWorkflowStateHook _workflowStateHook;

        private readonly IAwiccTestLoadViewModelFactory _testLoadViewModelFactory;

        public StaticErrorOfIndicationSetupViewModel(
            ILogger logger,
            IDomainEventSubscriptionManager eventSubscriptionManager,
            StaticErrorOfIndicationTranslations staticErrorOfIndicationTranslations,
            IRequestCourier requestCourier,
            IWorkflowStateHook workflowStateHook,
            IAwiccTestLoadViewModelFactory testLoadViewModelFactory)
            : base(logger, staticErrorOfIndicationTranslations)
        {
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _translations = staticErrorOfIndicationTranslations ?? throw new ArgumentNullException(nameof(staticErrorOfIndicationTranslations));
            _courier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _testLoadViewModelFactory = testLoadViewModelFactory ?? throw new ArgumentNullException(nameof(testLoadViewModelFactory));
            // This single collection instance is kept for the view model's life; RestartTestPoints
            // clears and refills it rather than assigning a new one.
            TestLoadList.Value = new ObservableCollection<StaticEOITestLoadViewModel>();
            // Created here rather than inline because it needs the translations passed to the
            // constructor.
            NumberOfTestPoints = new ViewModelPropertyEx<int>(nameof(NumberOfTestPoints), _translations);
        }

        public ViewModelPropertyEx<int> NumberOfTestPoints { get; }
        public ViewModelProperty<int> SelectedLane { get; } = new ViewModelProperty<int>();
        public ViewModelProperty<int> Conveyor { get; } = new ViewModelProperty<int>();
        public ViewModelProperty<ObservableCollection<StaticEOITestLoadViewModel>> TestLoadList { get; } = new ViewModelProperty<ObservableCollection<StaticEOITestLoadViewModel>> ( );
        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string> ( );
        public ViewModelProperty<ObservableCollection<int>> NumberOfTestPointsList { get; } = new ViewModelProperty<ObservableCollection<int>>();
        public ViewModelProperty<bool> CanBeRestarted { get; } = new ViewModelProperty<bool>(true);

        /// <summary>
        /// Sets only lane and conveyor; the unit, test-point choices and loads stay empty until the
        /// DTO-taking overload runs.
        /// </summary>
        public override Task Initialize(CancellationToken cancellationToken)
        {
            _state = _workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

            SelectedLane.Value = _state.TestId.LaneNumber;
            Conveyor.Value = _state.TestId.ConveyorNumber;

            return Task.CompletedTask;
        }

        public async Task Initialize(SEOITestDto dto, string massUnitOfMeasure, CancellationToken cancellationToken)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            _state = _workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

            SelectedLane.Value = _state.TestId.LaneNumber;
            Conveyor.Value = _state.TestId.ConveyorNumber;
            MassUnitOfMeasure.Value = massUnitOfMeasure;

            // The boolean result is ignored, so the loads get whatever value the converter leaves
            // in _uomEnum.
            MassUnitOfMeasureConverter.Instance.TryConvertToEnum(massUnitOfMeasure, out _uomEnum);

            // Copies the choices into a new observable collection, so later changes to the DTO's
            // list do not reach the view.
            NumberOfTestPointsList.Value = new ObservableCollection<int>(dto.Setup.NumberOfTestPointsList);
            NumberOfTestPoints.Value = dto.Setup.NumberOfTestPoints;

            // Converted once and shared by every load command built in this pass.
            var dwDto = _state.ToStaticDto();

            await InitTestLoads(dwDto, dto.Setup.TestLoadList, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Appends to TestLoadList without clearing it, so a second call without a prior Clear
        /// would duplicate positions; RestartTestPoints clears first. Loads are added in the order
        /// the DTO lists them.
        /// </summary>
        private async Task InitTestLoads(StaticTestProgressStateDto stateDto, IEnumerable<SEOITestLoadDto> testLoads, CancellationToken cancellationToken)
        {
            foreach (var testLoad in testLoads)
            {
                // Each view model comes from the factory and must later be handed back to Release,
                // which RestartTestPoints and Dispose do.
                var testLoadVM = _testLoadViewModelFactory.CreateSEOITestLoadViewModel(testLoad.Position);
                // Each command carries the shared state DTO, the load's position and a fresh
                // LoadCandidate. ConfigureAwait(true) resumes on the captured context, so the list
                // add and the subscription below happen there.
                await testLoadVM.Initialize(_uomEnum, new SetSEOITestLoadValueCommand(stateDto, testLoad.Position) { TestLoad = new LoadCandidate() }, new GetSelectedWeightSetsQuery(), cancellationToken).ConfigureAwait(true);
                // Weights are pushed with ValueChangeEvents.None so loading existing data raises
                // no host events. fillWeights is true only when the load has no weight ids, e.g. an empty
                // or null list gives true, while two ids give false.
                testLoadVM.SetTestLoad(new TestLoadDto { UsedWeights = testLoad.WeightIds?.ToArray() ?? Array.Empty<WeightId>(), TestLoad = testLoad.Value }, events: ValueChangeEvents.None, fillWeights: !(testLoad.WeightIds?.Any() ?? false));

                this.TestLoadList.Value.Add(testLoadVM);

                // Subscribed after the add; RestartTestPoints and Dispose unsubscribe before
                // releasing the load.
                testLoadVM.FocusReceived += TestLoadVM_FocusReceived;
            }
        }

        /// <summary>
        /// Pushes current state onto the loads already built. Single throws if a load's position
        /// has no matching state entry or has several, e.g. loads at positions 1 and 2 but state
        /// only for position 1.
        /// </summary>
        public void SetData(SEOITestDto dto)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            NumberOfTestPoints.Value = dto.Setup.NumberOfTestPoints;
            NumberOfTestPoints.IsEnabled = dto.CurrentState.SetupState.Enabled;

            foreach (var testLoadVM in TestLoadList.Value)
            {
                var testLoadState = dto.CurrentState.SetupState.TestLoadList.Single(d => d.CurrentValue.Position == testLoadVM.Position);
                // Read-only is cleared before SetTestLoad and reapplied from Enabled afterwards,
                // so the value is written even to a load that ends up disabled.
                testLoadVM.IsReadonly = false;

                // Unlike InitTestLoads, this call uses SetTestLoad's default events and weight
                // filling.
                testLoadVM.SetTestLoad(new TestLoadDto {UsedWeights = testLoadState.CurrentValue.WeightIds?.ToArray() ?? Array.Empty<WeightId>(), TestLoad = testLoadState.CurrentValue.Value});

                testLoadVM.Load.IsEnabled = testLoadState.Enabled;

                testLoadVM.IsReadonly = !testLoadState.Enabled;

                // Weight changes, the Load field and read-only state all follow the same Enabled
                // flag.
                testLoadVM.IsWeightChangeAvailable = testLoadState.Enabled;
            }
        }

        /// <summary>
        /// Discards every load and rebuilds from the DTO's setup list, using the state cached by
        /// Initialize.
        /// </summary>
        public async Task RestartTestPoints(SEOITestDto dto, CancellationToken cancellationToken)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            NumberOfTestPoints.SetValue(dto.Setup.NumberOfTestPoints);

            foreach (var testLoad in TestLoadList.Value)
            {
                testLoad.FocusReceived -= TestLoadVM_FocusReceived;
                _testLoadViewModelFactory.Release(testLoad);
            }

            // Clearing after release keeps the same collection instance, so InitTestLoads appends
            // to an empty list.
            TestLoadList.Value.Clear();

            var dwDto = _state.ToStaticDto();

            await InitTestLoads(dwDto, dto.Setup.TestLoadList, cancellationToken).ConfigureAwait(false);
        }

        internal event EventHandler<StaticEOITestLoadFocusChangedArgs> FocusChanged;

        /// <summary>
        /// Re-raises the load's event with this view model as sender and the arguments unchanged.
        /// </summary>
        private void TestLoadVM_FocusReceived(object sender, StaticEOITestLoadFocusChangedArgs e)
        {
            FocusChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The flag makes unsubscribing and releasing run at most once, while base.Dispose is
        /// called on every call. The list itself is not cleared here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

                    foreach (var testLoad in TestLoadList.Value)
                    {
                        testLoad.FocusReceived -= TestLoadVM_FocusReceived;
                        _testLoadViewModelFactory.Release(testLoad);
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Completes at once with true; setup values are not sent anywhere from this method.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }
    }
}
