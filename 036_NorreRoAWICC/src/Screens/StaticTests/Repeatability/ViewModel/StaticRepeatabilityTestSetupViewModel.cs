/*
 * Backs a setup screen for a static repeatability test by holding the lane, conveyor, range, MPE
 * and test-load values shown to the user. The constructor reads the lane and conveyor from the
 * shared progress-screen workflow state, creates a test-load child view model through the factory
 * and registers it with MPE for validation and change notification. Initialize (or Restart) must
 * run before the values are meaningful; it fills the child from a repeatability DTO and attaches
 * the setup messages as errors on RangeNumber. SetData and SetReadOnly later toggle which fields
 * are editable, and Dispose unregisters the children and hands the child back to the factory.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.CommonElements.Factories;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel
{
    public class StaticRepeatabilityTestSetupViewModel : HubValidableModel, IRestartableScreenElement, IReadOnlyScreenElement
    {
        #region Private members

        /// <summary>
        /// Guards Dispose so unregistering and releasing the child view model happen at most once.
        /// </summary>
        private bool _isDisposed;

        private readonly IMediator _mediator;
        /// <summary>
        /// Shared workflow state; supplies the test's lane and conveyor numbers and the static DTO
        /// sent with the set-test-load command.
        /// </summary>
        private readonly ProgressScreenSubWorkflowState _state;
        /// <summary>
        /// Kept so Dispose can release the child view model it created.
        /// </summary>
        private IAwiccTestLoadViewModelFactory _testLoadViewModelFactory;
        public ViewModelProperty<int> SelectedLane { get; }

        public ViewModelProperty<int> Conveyor { get; }

        public ViewModelPropertyEx<int> RangeNumber { get; }

        public ViewModelProperty<int> RangeMaxCapacity { get; }

        /// <summary>
        /// When false, SetReadOnly forces Mpe to read-only whatever value it is given.
        /// </summary>
        public ViewModelProperty<bool> CustomMPE { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.LogChanges);

        #endregion

        #region Public Properties

        public NumericViewModelPropertyEx<decimal> Mpe { get; }

        public StaticRepeatabilityTestLoadViewModel TestLoadViewModel { get; }

        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.LogChanges);

        public ViewModelProperty<bool> CanBeRestarted { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.LogChanges);

        #endregion

        #region Constructor

        public StaticRepeatabilityTestSetupViewModel(
            Castle.Core.Logging.ILogger logger,
            StaticRepeatabilityTranslations translations,
            CommonValidationTranslations commonValidationTranslations,
            IMediator mediator,
            IWorkflowStateHook stateHook,
            IAwiccTestLoadViewModelFactory testLoadViewModelFactory) : base(logger, translations)
        {
            if (translations is null)
            {
                throw new ArgumentNullException(nameof(translations));
            }

            if (stateHook is null)
            {
                throw new ArgumentNullException(nameof(stateHook));
            }

            if (testLoadViewModelFactory is null)
            {
                throw new ArgumentNullException(nameof(testLoadViewModelFactory));
            }

            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            // Lane and conveyor come from this state once, at construction, not from the DTO later
            // passed to Initialize.
            _state = stateHook.GetState<ProgressScreenSubWorkflowState>();
            _testLoadViewModelFactory = testLoadViewModelFactory;

            TestLoadViewModel = testLoadViewModelFactory.CreateSREPTestLoadViewModel();

            SelectedLane = new ViewModelProperty<int>(ViewModelPropertyOptions.LogChanges);
            Conveyor = new ViewModelProperty<int>(ViewModelPropertyOptions.LogChanges);
            RangeNumber = new ViewModelPropertyEx<int>(nameof(RangeNumber), translations, ViewModelPropertyOptions.LogChanges);
            RangeMaxCapacity = new ViewModelProperty<int>(ViewModelPropertyOptions.LogChanges);

            SelectedLane.Value = _state.TestId.LaneNumber;
            Conveyor.Value = _state.TestId.ConveyorNumber;
            Mpe = new NumericViewModelPropertyEx<decimal>(nameof(Mpe), commonValidationTranslations, true, ViewModelPropertyOptions.LogChanges);

            // MPE and the test-load child decide this view model's validity; RangeNumber is only a
            // notifiable, so it reports messages without being validated here.
            AddValidables(Mpe, TestLoadViewModel);
            AddNotifiables(Mpe, TestLoadViewModel, RangeNumber);
        }

        public void SetRangeNumber(int rangeNo)
        {
            RangeNumber.Value = rangeNo;
        }

        #endregion Constructor

        #region Public Method

        public async System.Threading.Tasks.Task Initialize(StaticRepeatabilityDto dto, CancellationToken cancellationToken)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            await InitializeSetupValues(dto, cancellationToken).ConfigureAwait(false);

            // Runs after the setup values are loaded, so RangeNumber's errors come from the DTO's
            // setup messages, not from its own value.
            RangeNumber.RegisterNotifiedResult(PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder
                .Pure().AppendErrors(dto.Setup.Messages));
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        public void SetReadOnly(bool value)
        {
            // Example: CustomMPE false and value false still gives a read-only Mpe; MPE is
            // editable only when CustomMPE is true and value is false.
            Mpe.IsReadonly = !CustomMPE || value;
            TestLoadViewModel.IsReadonly = value;
            TestLoadViewModel.IsWeightChangeAvailable = !value;
        }
        #endregion

        #region Private Methods

        private async Task InitializeSetupValues(StaticRepeatabilityDto dto, CancellationToken cancellationToken)
        {
            // Sets the displayed unit without raising a change trigger, since the child is not yet
            // initialized.
            MassUnitOfMeasure.SetValue(dto.DeviceInfo.MassUnitOfMeasure, ValueChangeEvents.LogChanges | ValueChangeEvents.DontTrigger);

            MassUnitOfMeasureConverter.Instance.TryConvertToEnum(dto.DeviceInfo.MassUnitOfMeasure, out MassUnitOfMeasure uoM);
            // The command starts with an empty load candidate; the real test load is applied after
            // the child is initialized.
            var setTestLoadCommand = new SetStaticRepeatabilityTestLoadCommand(_state.ToStaticDto(), dto.RangeNumber)
            {
                TestLoad = new LoadCandidate()
            };
            // The child must be initialized with the unit, command and weight-set query before
            // SetTestLoad, which depends on that setup.
            await TestLoadViewModel.Initialize(uoM, setTestLoadCommand,
                new GetSelectedWeightSetsQuery(), cancellationToken).ConfigureAwait(true);

            CustomMPE.Value = dto.IsCustomTolerance;
            SetMpeValue(dto.Setup.Mpe);

            // Loaded without events, so ValidateDataAsync is called explicitly next to bring the
            // child's validation state up to date.
            TestLoadViewModel.SetTestLoad(dto.Setup.TestLoad, ValueChangeEvents.NoEvents);
            await TestLoadViewModel.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
            RangeNumber.Value = dto.RangeNumber;
            RangeMaxCapacity.Value = (int)dto.Setup.MaxCapacity;
        }

        public void SetData(StaticRepeatabilityDto dto)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Cleared first so SetTestLoad can apply the value; the read-only state is then set
            // from TestLoadEnabled.
            TestLoadViewModel.IsReadonly = false;
            TestLoadViewModel.SetTestLoad(dto.Setup.TestLoad, ValueChangeEvents.NoEvents);
            TestLoadViewModel.Load.IsEnabled = dto.CurrentState.SetupState.TestLoadEnabled;
            TestLoadViewModel.IsReadonly = !dto.CurrentState.SetupState.TestLoadEnabled;
            TestLoadViewModel.IsWeightChangeAvailable = dto.CurrentState.SetupState.TestLoadEnabled;

            // Only the enabled flag follows the DTO here; Mpe's read-only flag is left to
            // SetReadOnly.
            Mpe.IsEnabled = dto.CurrentState.SetupState.MpeEnabled;
            SetMpeValue(dto.Setup.Mpe);
        }

        internal void SetMpeValue(RangedNumeric? mpe)
        {
            // A null or empty mpe clears the field to null; otherwise the rounded value is shown.
            // Example: mpe null gives value null, Increment 0 and Decrement 0.
            Mpe.SetValue(mpe?.IsEmpty is false ? mpe?.RoundedValue : default(decimal?));
            Mpe.Increment = mpe?.IncrementDeltaStep ?? default;
            Mpe.Decrement = mpe?.DecrementDeltaStep ?? default;
        }

        /// <summary>
        /// Stores the validation result on Mpe and returns it unchanged, so it can sit in a result
        /// chain.
        /// </summary>
        internal Result<Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> RegisterValidatedMpeValue(Result<Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> result)
        {
            Mpe.RegisterValidatedResult(result);
            return result;
        }
        #endregion Private Methods

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Unregisters before releasing, so no validation or notification reaches a
                    // child the factory may reuse or dispose.
                    RemoveValidables(Mpe, TestLoadViewModel);
                    RemoveNotifiables(Mpe, TestLoadViewModel, RangeNumber);
                    _testLoadViewModelFactory.Release(TestLoadViewModel);
                }
                _isDisposed = true;
            }
            // Called on every Dispose, including repeat calls after _isDisposed is set.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Delegates to the Initialize overload that takes only a cancellation token.
        /// </summary>
        public Task Restart(CancellationToken cancellationToken)
            => Initialize(cancellationToken);
    }
}
