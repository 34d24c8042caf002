/*
 * Edits the setup of a static eccentricity test: a test load view model obtained from a factory
 * and a validated MPE value. The constructor reads lane and conveyor numbers from the shared
 * ProgressScreenSubWorkflowState and registers Mpe and the test load as validables and
 * notifiables. Dispose undoes that registration and hands the test load back to the factory.
 * Initialize with a dto sets the unit, initializes the test load with it, registers the MPE result
 * and sets the load again. SetData applies load values and enabled or read-only flags from
 * dto.CurrentState.SetupState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.CommonElements.Factories;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Unit = MediatR.Unit;

namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel
{
	public sealed class StaticEccentricityTestSetupViewModel : HubValidableModel, IReadOnlyScreenElement
	{
		private readonly IMediator _mediator;
		private readonly IAwiccTestLoadViewModelFactory _testLoadViewModelFactory;
		/// <summary>
		/// Fetched once from the hook; lane and conveyor numbers are copied from its TestId at
		/// construction and not refreshed later.
		/// </summary>
		private readonly ProgressScreenSubWorkflowState _state;
		private bool _isDisposed;

		public int SelectedLaneNumber { get; }
		public int SelectedConveyorNumber { get; }
		public string UnitOfMeasure { get; private set; }
		public bool CustomMPE { get; private set; }
		public StaticEccentricityTestLoadViewModel TestLoadViewModel { get; }
		public NumericViewModelPropertyEx<decimal> Mpe { get; }

		public ViewModelProperty<int?> SelectedWeightLocation { get; }

		public StaticEccentricityTestSetupViewModel(
			Castle.Core.Logging.ILogger logger,
			IMediator mediator,
			IAwiccTestLoadViewModelFactory testLoadViewModelFactory,
			IWorkflowStateHook workflowStateHook,
			IApplicationEventSubscriptionManager subscriptionManager,
			StaticEccentricityTestLoadValidationTranslations validationTranslations,
			CommonValidationTranslations commonValidationTranslations) : base(logger, validationTranslations)
		{
			SelectedWeightLocation = new ViewModelProperty<int?>(ViewModelPropertyOptions.NotifyOnModelChange);
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
			_testLoadViewModelFactory = testLoadViewModelFactory ?? throw new ArgumentNullException(nameof(testLoadViewModelFactory));
			if (workflowStateHook is null) throw new ArgumentNullException(nameof(workflowStateHook));
			_state = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();
			SelectedLaneNumber = _state.TestId.LaneNumber;
			SelectedConveyorNumber = _state.TestId.ConveyorNumber;

			TestLoadViewModel = _testLoadViewModelFactory.CreateSECCTestLoadViewModel();
			// Mpe validates with the common translations, not the test-load translations given to
			// the base.
			Mpe = new NumericViewModelPropertyEx<decimal>(nameof(Mpe), commonValidationTranslations, true, ViewModelPropertyOptions.NotifyOnModelChange);

			// This registration is paired with RemoveValidables and RemoveNotifiables in Dispose,
			// so both lists must stay in step.
			AddValidables(Mpe, TestLoadViewModel);
			AddNotifiables(Mpe, TestLoadViewModel);
		}

		public void SetData(StaticEccentricityDto dto)
		{
			if (dto is null)
				throw new ArgumentNullException(nameof(dto));

			TestLoadDto testLoad = dto.Setup.TestLoad;
			// Read-only is cleared for the SetTestLoad call and set again from TestLoadEnabled
			// right after; only UsedWeights and TestLoad are copied into the new dto.
			TestLoadViewModel.IsReadonly = false;
			TestLoadViewModel.SetTestLoad(new TestLoadDto
			{
				UsedWeights = testLoad.UsedWeights,
				TestLoad = testLoad.TestLoad
			});
			// With TestLoadEnabled false, the load is disabled, read-only and weight changes are
			// off; with true, all three are opened.
			TestLoadViewModel.Load.IsEnabled = dto.CurrentState.SetupState.TestLoadEnabled;
			TestLoadViewModel.IsReadonly = !dto.CurrentState.SetupState.TestLoadEnabled;
			TestLoadViewModel.IsWeightChangeAvailable = dto.CurrentState.SetupState.TestLoadEnabled;

			Mpe.IsEnabled = dto.CurrentState.SetupState.MpeEnabled;
		}

		public override Task Initialize(CancellationToken cancellationToken)
		{
			return base.Initialize(cancellationToken);
		}

		public async Task Initialize(StaticEccentricityDto dto, CancellationToken cancellationToken)
		{
			if (dto is null)
				throw new ArgumentNullException(nameof(dto));

			UnitOfMeasure = dto.DeviceInfo.MassUnitOfMeasure;
			// ConfigureAwait(true) resumes on the captured context, so the property updates that
			// follow run there.
			await TestLoadViewModel.Initialize(UnitOfMeasure, cancellationToken).ConfigureAwait(true);

			// The cast lets the value convert into a successful Result<RangedNumeric?,
			// IValidationState>, so the overload that also sets the increment steps is chosen.
			RegisterValidatedMpeValue((RangedNumeric?)dto.Setup.Mpe);
			CustomMPE = dto.IsCustomTolerance;
			// The test load is set again, with the default events, after initialization with the unit has
			// finished; a load without weights (the suggested one) is made of the selected weights.
			TestLoadViewModel.SetTestLoad(dto.Setup.TestLoad, ValueChangeEvents.Default, !dto.Setup.TestLoad.UsedWeights.Any());
		}

		internal Result<Unit, IValidationState> RegisterValidatedMpeValue(Result<RangedNumeric?, IValidationState> result)
		{
			// A null or empty RangedNumeric leaves Mpe with no value; otherwise Mpe receives the
			// rounded value.
			Mpe.RegisterValidatedResult(
				result,
				x => x is null || x.Value.IsEmpty
					? null
					: x.Value.RoundedValue);

			// Then we set the increment/decrement steps with tap
			return result
				.Tap(mpe =>
				{
					// Tap runs only on success, so a failed result keeps the previous steps; a
					// successful null sets both steps to 0.
					Mpe.Increment = mpe?.IncrementDeltaStep ?? 0;
					Mpe.Decrement = mpe?.DecrementDeltaStep ?? 0;
				})
				.AsUnit();
		}

		/// <summary>
		/// For results that carry no value: only the success or failure state is passed to Mpe, and
		/// the same result is returned unchanged.
		/// </summary>
		internal Result<Unit, IValidationState> RegisterValidatedMpeValue(Result<Unit, IValidationState> result)
		{
			Mpe.RegisterValidatedResult(result);
			return result;
		}

		public void SetReadOnly(bool value)
		{
		}

		public Task<bool> Save(CancellationToken cancellationToken)
		{
			return Task.FromResult(true);
		}

		/// <summary>
		/// The disposed flag makes the cleanup run once; the test load is unregistered before it is
		/// released to the factory that created it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					RemoveValidables(Mpe, TestLoadViewModel);
					RemoveNotifiables(Mpe, TestLoadViewModel);

					_testLoadViewModelFactory.Release(TestLoadViewModel);
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
