/*
 * Displays the computed results of a static repeatability test: standard deviation, range,
 * pass/fail result, MPE and the mass unit, all filled from a StaticRepeatabilityDto.
 * Initialize(dto) sets the unit, copies the result values through SetData and then runs base
 * initialization; SetData can also be called on its own to refresh the values. The constructor
 * rejects a null mediator or hook and reads the sub-workflow state once. Nothing here is edited by
 * the user, so saving always reports success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel
{
	public class StaticRepeatabilityTestResultsViewModel : HubValidableModel, IScreenElement
	{
		private bool _isDisposed;
		private readonly IMediator _mediator;
		private readonly ProgressScreenSubWorkflowState _state;

		private int _rangeNo;

		public NumericViewModelPropertyEx<decimal> StandardDeviation { get; }

		public NumericViewModelPropertyEx<decimal> MPE { get; }

		public NumericViewModelPropertyEx<decimal> Range { get; }

		public ViewModelPropertyEx<TestResult> Result { get; }

		public ViewModelProperty<string> UnitOfMeasure { get; } = new ViewModelProperty<string>();

		public StaticRepeatabilityTestResultsViewModel(ILogger logger, IMediator mediator,
			IWorkflowStateHook workflowStateHook, StaticRepeatabilityTranslations translations) :
			base(logger, translations)
		{
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

			if (workflowStateHook == null)
			{
				throw new ArgumentNullException(nameof(workflowStateHook));
			}

			_state = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

			// Each displayed value is wrapped in a property keyed by its own name, so translations
			// can label it.
			StandardDeviation =
				new NumericViewModelPropertyEx<decimal>(nameof(StandardDeviation), translations);
			MPE = new NumericViewModelPropertyEx<decimal>(nameof(MPE), translations);
			Range = new NumericViewModelPropertyEx<decimal>(nameof(Range), translations);
			Result = new ViewModelPropertyEx<TestResult>(nameof(Result), translations);
		}

		public override Task Initialize(CancellationToken cancellationToken)
		{
			return base.Initialize(cancellationToken);
		}

		public async Task Initialize(StaticRepeatabilityDto dto ,CancellationToken cancellationToken)
		{
			if (dto == null)
			{
				throw new ArgumentNullException(nameof(dto));
			}
			
			// The unit comes from the device info, not from the results block.
			UnitOfMeasure.SetValue(dto.DeviceInfo.MassUnitOfMeasure);

			SetData(dto);			

			await Initialize(cancellationToken).ConfigureAwait(false);
		}

		public void SetRangeNumber(int rangeNo)
		{
			_rangeNo = rangeNo;
		}

		public void SetData(StaticRepeatabilityDto dto)
		{
			if (dto == null)
			{
				throw new ArgumentNullException(nameof(dto));
			}

			// Plain Value assignment is used here, so the normal change notifications of these
			// properties apply.
			StandardDeviation.Value = dto.Results.StandardDeviation;
			Range.Value = dto.Results.Range;
			Result.Value = dto.Results.Result;
			// MPE is taken from the setup section of the DTO, while the other values come from the
			// results section.
			MPE.Value = dto.Setup.Mpe;
		}

		public Task<bool> Save(CancellationToken cancellationToken)
		{
			// Saving completes at once with true, since this view model holds no user input to
			// persist.
			return Task.FromResult(true);
		}

		protected override void Dispose(bool disposing)
		{
			// The flag is only set on the first call; base disposal runs every time.
			if (!_isDisposed)
			{
				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
