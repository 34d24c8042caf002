/*
 * Drives one numeric indication field on a calibration screen, pairing an editable value with
 * confirmation state and range-switch commands. The constructors seed the field from an indication
 * DTO and, optionally, its saved state, and take the test id from the shared workflow state.
 * Confirming a value goes through the abstract SendSetCommand, and range switches go through the
 * mediator. Each command's result is split into value, range-switch and confirmation parts. Each
 * part goes to its own RegisterValidated handler, which updates the field, the flags or the
 * confirmed state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Commands.Indications;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Commands.Indications.SetNextRangeReadability;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Commands.Indications.SetPreviousRangeReadability;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using NorreRo.Engine.Extensions;


namespace NorreRo.AWICC.Screens.PackageCalibration.ViewModel.OldIndications
{
	/// <summary>
	/// TChange must be an IndicationValueChangeResultDto so RegisterValidatedValueChangeResult can
	/// read its value, range flags, confirmation and timestamp from one object.
	/// </summary>
	public abstract class OldIndicationViewModel<TResult, TChange> : IndicationViewModelBase, IIndicationFieldViewModel<NumericViewModelPropertyEx<decimal>, string>, IManualEditable, IEditableElement, IDirectConnectionEditable, IConfirmableElement, IDeviceRangeVaryingElement where TChange : IndicationValueChangeResultDto
	{
		private readonly IRequestCourier _mediator;

		private bool _disposed;

		private RelayAsyncCommand<decimal?> _confirmPreviousIndicationsCommand;

		private ICommand _confirmCommand;

		/// <summary>
		/// Cached range-switch permissions: CanIncreaseRange and CanDecreaseRange only read these,
		/// and they change only in the second constructor and RegisterValidatedRangeSwitchState.
		/// </summary>
		private bool _canIncreaseRange;

		private RelayAsyncCommand _increaseRangeCommand;

		private bool _canDecreaseRange;

		private RelayAsyncCommand _decreaseRangeCommand;

		protected abstract Task ConfirmPreviousIndications(CancellationToken cancellationToken);

		protected abstract Task<Result<TResult, IValidationState>> SendSetCommand(decimal value);

		public abstract AwiccTestType AwiccTestType { get; }

		/// <summary>
		/// Set in the constructor from the workflow state hook; the range commands read
		/// State.TestId.ConveyorNumber from it.
		/// </summary>
		protected ProgressScreenSubWorkflowState State { get; set; }

		/// <summary>
		/// Built on first access and reused afterwards; its can-execute always returns true and the
		/// command argument is ignored.
		/// </summary>
		public ICommand ConfirmPreviousIndicationsCommand => _confirmPreviousIndicationsCommand ?? (_confirmPreviousIndicationsCommand = new RelayAsyncCommand<decimal?>(delegate
		{
			return ConfirmPreviousIndications(default(CancellationToken));
		}, (decimal? _) => true));

		protected internal Guid IndicationId { get; protected set; }

		/// <summary>
		/// Last accepted server value; its RangeId is sent with each range switch, so it must be
		/// replaced whenever the server returns a new value.
		/// </summary>
		protected internal RangedNumeric NumericIndication { get; set; }

		internal DateTimeOffset ConfirmTimestamp { get; set; }

		public int Position { get; internal set; }

		public IChangeableString Label { get; }

		public NumericViewModelPropertyEx<decimal> Indication { get; }

		public string UnitOfMeasure { get; private set; }

		public ViewModelProperty<bool> IsConfirmed { get; } = new ViewModelProperty<bool>(initialValue: false, ViewModelPropertyOptions.DispatchChanges);


		/// <summary>
		/// The new value is put on Indication before the server confirms it; nothing happens while
		/// the field is read-only.
		/// </summary>
		public virtual ICommand ConfirmCommand => _confirmCommand ?? (_confirmCommand = new RelayCommand<decimal?>(async delegate(decimal? value)
		{
			if (!Indication.IsReadonly)
			{
				Indication.SetValue(value);
				await ConfirmIndication(value).ConfigureAwait(continueOnCapturedContext: false);
			}
		}, true));

		public virtual ICommand IncreaseRangeCommand => _increaseRangeCommand ?? (_increaseRangeCommand = new RelayAsyncCommand(IncreaseRange, CanIncreaseRange));

		public virtual ICommand DecreaseRangeCommand => _decreaseRangeCommand ?? (_decreaseRangeCommand = new RelayAsyncCommand(DecreaseRange, CanDecreaseRange));

		public ViewModelProperty<bool?> ManualEditEnabled { get; } = new ViewModelProperty<bool?>(ViewModelPropertyOptions.DispatchChanges);


		public ViewModelProperty<bool> DirectConnectionEnabled { get; } = new ViewModelProperty<bool>(initialValue: false, ViewModelPropertyOptions.DispatchChanges);


		public ICommand GetDeviceReadingCommand { get; }

		/// <summary>
		/// Throws on a null dto, translations, workflowStateHook or mediator; unitOfMeasure, label
		/// and logger are not checked here.
		/// </summary>
		protected OldIndicationViewModel(IndicationDto dto, string unitOfMeasure, IChangeableString label, Translation translations, ILogger logger, IRequestCourier mediator, IWorkflowStateHook workflowStateHook)
			: base(logger, translations)
		{
			if (dto == null)
			{
				throw new ArgumentNullException("dto");
			}
			if (translations == null)
			{
				throw new ArgumentNullException("translations");
			}
			if (workflowStateHook == null)
			{
				throw new ArgumentNullException("workflowStateHook");
			}
			_mediator = mediator ?? throw new ArgumentNullException("mediator");
			UnitOfMeasure = unitOfMeasure;
			IndicationId = dto.Id;
			NumericIndication = dto.Value;
			State = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();
			Position = dto.Position;
			Label = label;
			// The error filter accepts errors on "Value" whose first attribute is this
			// IndicationId, or that have no attributes at all (the null case yields true); an
			// error tagged with another indication's Guid is ignored.
			Indication = new NumericViewModelPropertyEx<decimal>((ValidationError err) => err.PropertyName == "Value" && (err.Attributes?.FirstOrDefault()?.Equals(IndicationId) ?? true), translations, ViewModelPropertyOptions.DispatchChanges)
			{
				// Clipping is off, so a value outside the range is kept as entered instead of
				// being pulled to the min or max.
				ClipValueToMinMax = false,
				ClipValueToMin = false,
				ClipValueToMax = false,
				Value = (decimal?)dto.Value,
				Increment = dto.Value.IncrementDeltaStep.GetValueOrDefault(),
				Decrement = dto.Value.DecrementDeltaStep.GetValueOrDefault(),
				FormatString = dto.Value.Format
			};
			// Registered so the base class includes Indication in validation and change
			// notification; Dispose removes both registrations.
			AddValidables(new IValidable[1] { Indication });
			AddNotifiables(new INotifiable[1] { Indication });
		}

		/// <summary>
		/// Runs the main constructor first, then overlays the saved manual-edit, confirmation and
		/// range-switch state.
		/// </summary>
		protected OldIndicationViewModel(IndicationDto dto, IndicationStateDto state, string unitOfMeasure, IChangeableString label, Translation translations, ILogger logger, IRequestCourier mediator, IWorkflowStateHook workflowStateHook)
			: this(dto, unitOfMeasure, label, translations, logger, mediator, workflowStateHook)
		{
			if (state == null)
			{
				throw new ArgumentNullException("state");
			}
			ManualEditEnabled.Value = state.ManualEditable;
			IsConfirmed.Value = state.ConfirmationState.Confirmed;
			_canDecreaseRange = state.RangeSwitchState.CanUsePreviousRangeReadability;
			_canIncreaseRange = state.RangeSwitchState.CanUseNextRangeReadability;
		}

		/// <summary>
		/// A null value is sent as 0, for example confirming an empty field sends 0m. Finally
		/// passes the result to RegisterValidatedSetResult whether it succeeded or failed.
		/// </summary>
		private Task ConfirmIndication(decimal? value)
		{
			return SendSetCommand(value.GetValueOrDefault()).Finally(RegisterValidatedSetResult);
		}

		/// <summary>
		/// Sends the shown value (0 if empty), the current range id, the conveyor number and the
		/// test type. The summary reply then updates both the value and the range flags.
		/// </summary>
		protected virtual Task IncreaseRange()
		{
			return _mediator.Send(new SetNextRangeReadabilityCommand(Indication.Value.GetValueOrDefault(), NumericIndication.RangeId, State.TestId.ConveyorNumber, AwiccTestType), default(CancellationToken)).Finally(RegisterValidatedRangeSwitchResult);
		}

		public bool CanIncreaseRange()
		{
			return _canIncreaseRange;
		}

		protected virtual Task DecreaseRange()
		{
			return _mediator.Send(new SetPreviousRangeReadabilityCommand(Indication.Value.GetValueOrDefault(), NumericIndication.RangeId, State.TestId.ConveyorNumber, AwiccTestType), default(CancellationToken)).Finally(RegisterValidatedRangeSwitchResult);
		}

		public bool CanDecreaseRange()
		{
			return _canDecreaseRange;
		}

		/// <summary>
		/// Base version returns the result unchanged; derived classes can override it to act on the
		/// set result.
		/// </summary>
		protected internal virtual Result<TResult, IValidationState> RegisterValidatedSetResult(Result<TResult, IValidationState> result)
		{
			return result;
		}

		/// <summary>
		/// Splits one change result into three views, and Map carries a failure into each of them.
		/// The range-switch and confirmation handlers use Tap, so they act only on success. The
		/// value handler still forwards a failure to Indication.
		/// </summary>
		protected virtual Result<TChange, IValidationState> RegisterValidatedValueChangeResult(Result<TChange, IValidationState> result)
		{
			result.Map((TChange x) => x.Value).Finally(RegisterValidatedIndicationValue);
			result.Map((TChange x) => new IndicationRangeSwitchStateDto(x.CanUseNextRangeReadability, x.CanUsePreviousRangeReadability)).Finally(RegisterValidatedRangeSwitchState);
			result.Map((TChange x) => new IndicationConfirmationStateDto(x.Confirmed, x.Timestamp)).Finally(RegisterValidatedConfirmationState);
			return result;
		}

		private Result<IndicationRangeSwitchSummaryDto, IValidationState> RegisterValidatedRangeSwitchResult(Result<IndicationRangeSwitchSummaryDto, IValidationState> result)
		{
			result.Map((IndicationRangeSwitchSummaryDto x) => x.Value).Finally(RegisterValidatedIndicationValue);
			result.Map((IndicationRangeSwitchSummaryDto x) => x.State).Finally(RegisterValidatedRangeSwitchState);
			return result;
		}

		/// <summary>
		/// On success, the step sizes, format and NumericIndication are taken from the new value.
		/// The whole result, success or failure, is then given to Indication, which shows
		/// RoundedValue rather than the raw value.
		/// </summary>
		internal virtual Result<RangedNumeric, IValidationState> RegisterValidatedIndicationValue(Result<RangedNumeric, IValidationState> result)
		{
			result.Tap(delegate(RangedNumeric indication)
			{
				Indication.Increment = indication.IncrementDeltaStep.GetValueOrDefault();
				Indication.Decrement = indication.DecrementDeltaStep.GetValueOrDefault();
				Indication.FormatString = indication.Format;
				NumericIndication = indication;
			});
			Indication.RegisterValidatedResult(result, (RangedNumeric indication) => indication.RoundedValue, ValueChangeEvents.DispatchWhenValueChanged);
			return result;
		}

		/// <summary>
		/// Populate is used rather than a plain assignment, and the timestamp is stored alongside
		/// it for later use.
		/// </summary>
		private Result<IndicationConfirmationStateDto, IValidationState> RegisterValidatedConfirmationState(Result<IndicationConfirmationStateDto, IValidationState> result)
		{
			return result.Tap(delegate(IndicationConfirmationStateDto state)
			{
				IsConfirmed.Populate(state.Confirmed);
				ConfirmTimestamp = state.Timestamp;
			});
		}

		protected Result<IndicationRangeSwitchStateDto, IValidationState> RegisterValidatedRangeSwitchState(Result<IndicationRangeSwitchStateDto, IValidationState> result)
		{
			return result.Tap(delegate(IndicationRangeSwitchStateDto state)
			{
				_canDecreaseRange = state.CanUsePreviousRangeReadability;
				_canIncreaseRange = state.CanUseNextRangeReadability;
			});
		}

		/// <summary>
		/// The _disposed guard means Indication is unregistered at most once. Base Dispose is still
		/// called on every call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					RemoveValidables(new IValidable[1] { Indication });
					RemoveNotifiables(new INotifiable[1] { Indication });
				}
				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
