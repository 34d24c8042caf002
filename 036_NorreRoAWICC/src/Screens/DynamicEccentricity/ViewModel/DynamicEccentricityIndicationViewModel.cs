/*
 * Puts one dynamic eccentricity reading on screen and sends each user action on it as a command
 * through the request courier, keyed by the test id captured at construction and the current
 * IndicationId. Each value edit, confirm, revert and range switch becomes one command, and the
 * returned validation result is registered back on the Indication property. The owner fills the
 * view model with SetData and can attach an observer, which is told about value changes, range
 * changes and focus moves. When a confirm is rejected because a reason is required, an
 * auditability dialog is shown before confirming again.
 */
using CSharpFunctionalExtensions;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.DynamicEccentricity.Interfaces;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ConfirmPrevious;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RevertIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetNextIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetPreviousIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetValue;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;

namespace NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel
{
	/// <summary>
	/// Wraps one indication of the left or right band, adding error, result and an enabled flag to
	/// the base indication behaviour.
	/// </summary>
	public class DynamicEccentricityIndicationViewModel : IndicationViewModel
	{
		/// <summary>
		/// Sends every command in this class; the constructor rejects a null courier.
		/// </summary>
		private IRequestCourier _courier;
		private bool _isDisposed;
		/// <summary>
		/// Optional listener; it stays null until AttachObserver is called, and each notification
		/// is skipped while it is null.
		/// </summary>
		private IDynamicEccentricityIndicationObserver _indicationObserver;
		private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
		private readonly IVisualizationService _visualizationService;
		/// <summary>
		/// Copied once from the base State in the constructor, so SetData never changes the stage,
		/// article, conveyor or lane that commands target.
		/// </summary>
		private readonly CertificateTestIdDto _testId;

		public ViewModelProperty<bool> IsEnabled { get; }
		public bool IsLeftBand { get; private set; }
		public NumericViewModelPropertyEx<decimal> Error { get; }
		public ViewModelPropertyEx<TestResult> Result { get; }
		public override AwiccTestType AwiccTestType => AwiccTestType.Dynamic;

		public DynamicEccentricityIndicationViewModel(
			DynamicEccentricityTestIndicationDto dto,
			IndicationStateDto state,
			bool isLeftBand,
			string unitOfMeasure,
			DynamicEccentricityTranslations translations,
			Castle.Core.Logging.ILogger logger,
			IRequestCourier mediator,
			IWorkflowStateHook workflowStateHook,
			IAuditabilityDialogFactory auditabilityDialogFactory,
			IVisualizationService visualizationService)
			: base(dto, state, unitOfMeasure, null, translations, logger, mediator, workflowStateHook)
		{
			// Created before the null checks, so IsEnabled already exists when the constructor
			// throws.
			IsEnabled = new ViewModelProperty<bool>(true);

			if (dto == null)
			{
				throw new ArgumentNullException(nameof(dto));
			}

			_auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
			_visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
			_courier = mediator ?? throw new ArgumentNullException(nameof(mediator));
			Result = new ViewModelPropertyEx<TestResult>(nameof(Result), translations);
			Result.Value = dto.Result;
			Error = new NumericViewModelPropertyEx<decimal>(nameof(Error), translations);
			Error.Value = dto.Error;
			// The range buttons start from the readability flags in the initial state, and SetData
			// updates them later.
			CanDecreaseRange = state.RangeSwitchState.CanUsePreviousRangeReadability;
			CanIncreaseRange = state.RangeSwitchState.CanUseNextRangeReadability;
			// Registers the indication for validation; Dispose removes it again.
			AddValidables(Indication);
			_testId = new CertificateTestIdDto
			{
				ArticleId = State.TestId.ArticleId,
				ConveyorNumber = State.TestId.ConveyorNumber,
				LaneNumber = State.TestId.LaneNumber,
				Stage = State.TestId.Stage
			};
			// Every later edit of the indication value is sent to the back end through this
			// handler until Dispose unsubscribes it.
			Indication.AfterValueChange += Indication_AfterValueChangeAsync;
			IsLeftBand = isLeftBand;
		}

		/// <summary>
		/// The first attempt is sent without a reason. Only when one of its errors carries the
		/// ReasonRequired code does the dialog branch run, and then the error callback is awaited
		/// before Finally.
		/// </summary>
		protected override async Task Confirm(decimal? value)
		{
			// Holds the second attempt's result. When it is set, Finally registers it in place of
			// the first attempt's failed result.
			Result<MediatR.Unit, IValidationState>? retried = null;
			var reverted = false;
			await SendConfirmValueCommand(value)
				.TapErrorIf(
					c => c.ToErrors().Any(d => d.ErrorCode == GeneralErrors.ReasonRequired().ErrorCode),
					async x =>
					{
						var auditVM = _auditabilityDialogFactory.Create();

						// If the dialog is accepted, the confirm is sent again with the selected
						// reason. If it is cancelled, the value is reverted, and the revert
						// registers its own result.
						if (_visualizationService.ShowModalWorkspace(auditVM))
						{
							retried = await SendConfirmValueCommand(value, auditVM.SelectedReason.Value.Reason.ToString()).ConfigureAwait(false);
						}
						else
						{
							await SendRevertValueCommand().ConfigureAwait(false);
							reverted = true;
						}
						// The dialog is released on both the accept and the cancel path.
						_auditabilityDialogFactory.Release(auditVM);
					})
				.Finally(r =>
					   reverted || Indication.RegisterValidatedResult(retried ?? r))
				.ConfigureAwait(false);
			// Runs after every confirm attempt, whether it succeeded, failed or was reverted, with
			// rangeChanged left false.
			await NotifyObserver().ConfigureAwait(false);
		}

		/// <summary>
		/// An async void event handler. A null value is sent as 0, and the same 0 is used when the
		/// result is registered.
		/// </summary>
		private async void Indication_AfterValueChangeAsync(object sender, AfterValueChangeEventArgs<decimal?> e)
		{
			await _courier.Send(new SetDynamicEccentricityIndicationValueCommand(
				_testId.Stage,
				_testId.ArticleId,
				_testId.ConveyorNumber,
				_testId.LaneNumber,
				IndicationId,
				e.Value ?? 0))
				.Finally(c => RegisterValidateResult(c, e.Value ?? 0))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// The observer is told about the focus move only when the command succeeds, because Tap
		/// skips failures.
		/// </summary>
		protected override async Task ConfirmPreviousIndications(System.Threading.CancellationToken cancellationToken)
		{
			await _courier.Send(new ConfirmPreviousDynamicEccentricityIndicationCommand(
				_testId.Stage,
				_testId.ArticleId,
				_testId.ConveyorNumber,
				_testId.LaneNumber,
				IndicationId),
				cancellationToken)
				.Tap(async c => await NotifySelectedInficationChanged(cancellationToken))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Reports this indication's Position and band, so the observer can tell which cell now has
		/// focus.
		/// </summary>
		private async Task NotifySelectedInficationChanged(System.Threading.CancellationToken cancellationToken)
		{
			if (_indicationObserver != null)
			{
				await _indicationObserver.GotFocus(Position, IsLeftBand, cancellationToken).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// A successful range switch notifies the observer with rangeChanged set to true. On
		/// failure, nothing is registered or notified.
		/// </summary>
		protected override async Task IncreaseRange()
		{
			await _courier.Send(new SetNextDynamicEccentricityIndicationRangeCommand(
				_testId.Stage,
				_testId.ArticleId,
				_testId.ConveyorNumber,
				_testId.LaneNumber,
				IndicationId))
				.Tap(async range => await NotifyObserver(true))
				.ConfigureAwait(false);
		}

		protected override async Task DecreaseRange()
		{
			await _courier.Send(new SetPreviousDynamicEccentricityIndicationRangeCommand(
				_testId.Stage,
				_testId.ArticleId,
				_testId.ConveyorNumber,
				_testId.LaneNumber,
				IndicationId))
				.Tap(async range => await NotifyObserver(true))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Registers its own result whether the revert succeeds or fails.
		/// </summary>
		private async Task SendRevertValueCommand()
		{
			await _courier.Send(new RevertDynamicEccentricityIndicationCommand(
				_testId.Stage,
				_testId.ArticleId,
				_testId.ConveyorNumber,
				_testId.LaneNumber,
				IndicationId))
				.Finally(r =>
					Indication.RegisterValidatedResult(r))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// A null value is sent as 0, and a null reason means no reason is given.
		/// </summary>
		private async Task<Result<MediatR.Unit, IValidationState>> SendConfirmValueCommand(decimal? value, string reason = null)
		{
			return await _courier.Send(
					new ConfirmDynamicEccentricityIndicationCommand(
		_testId.Stage,
		_testId.ArticleId,
		_testId.ConveyorNumber,
		_testId.LaneNumber,
		IndicationId,
		value ?? 0,
		reason
	))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Registers the result with a selector that always yields the value that was sent, then
		/// returns the result unchanged, so it fits in a result chain.
		/// </summary>
		private Result<MediatR.Unit, IValidationState> RegisterValidateResult(Result<MediatR.Unit, IValidationState> result, decimal value)
		{
			Indication.RegisterValidatedResult(result, _ => value);
			return result;
		}

		/// <summary>
		/// Builds a snapshot of the current screen state. A null Error becomes 0, and Value passes
		/// through RangedNumeric.Create using the indication's limits, steps and range id.
		/// </summary>
		public DynamicEccentricityTestIndicationCandidate CreateCandidate()
		{
			return new DynamicEccentricityTestIndicationCandidate
			{
				Error = Error.Value ?? 0,
				Confirmed = (bool)IsConfirmed,
				Timestamp = ConfirmTimestamp,
				Value = (decimal)RangedNumeric.Create(Indication.Value, Indication.Minimum, Indication.Maximum, Indication.Increment, Indication.Decrement, false, NumericIndication.RangeId).Value,
				Position = Position,
				Result = Result.Value.ToString(),
				Id = IndicationId
			};
		}

		/// <summary>
		/// Copies a state DTO into the view model. NumericIndication is assigned before the
		/// displayed value and its steps. Missing increment or decrement steps become 0.
		/// </summary>
		public void SetData(DynamicEccentricityTestIndicationStateDto indication)
		{
			if (indication == null)
			{
				throw new ArgumentNullException(nameof(indication));
			}

			IsConfirmed.SetValue(indication.State.ConfirmationState.Confirmed);
			ConfirmTimestamp = indication.State.ConfirmationState.Timestamp;
			CanDecreaseRange = indication.State.RangeSwitchState.CanUsePreviousRangeReadability;
			CanIncreaseRange = indication.State.RangeSwitchState.CanUseNextRangeReadability;
			NumericIndication = indication.Value.Value;
			Indication.SetValue((decimal?)indication.Value.Value);
			Indication.Increment = indication.Value.Value.IncrementDeltaStep ?? 0;
			Indication.Decrement = indication.Value.Value.DecrementDeltaStep ?? 0;
			Indication.FormatString = indication.Value.Value.Format;
			IsEnabled.Populate(indication.IsEnabled);
			// IndicationId changes here, so later commands target the new indication even though
			// _testId stays the same.
			IndicationId = indication.Value.Id;
			Position = indication.Value.Position;
			Error.Value = indication.Value.Error;
			Result.Value = indication.Value.Result;
		}

		/// <summary>
		/// Only toggles the enabled flag and leaves the value and state untouched.
		/// </summary>
		public void SetState(bool isEnabled)
		{
			IsEnabled.Populate(isEnabled);
		}

		/// <summary>
		/// Replaces any observer that was attached before; only one observer is held at a time.
		/// </summary>
		public void AttachObserver(IDynamicEccentricityIndicationObserver indicationObserver)
		{
			if (indicationObserver == null)
			{
				throw new ArgumentNullException(nameof(indicationObserver));
			}

			_indicationObserver = indicationObserver;
		}

		public void DetachObserver()
		{
			_indicationObserver = null;
		}

		/// <summary>
		/// The _isDisposed flag makes cleanup run at most once. base.Dispose is still called on
		/// every call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// The handler is unsubscribed and validation is removed only on an explicit
				// dispose.
				if (disposing)
				{
					RemoveValidables(Indication);
					this.Indication.AfterValueChange -= Indication_AfterValueChangeAsync;
				}
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The range commands pass true here, and confirm uses the default false.
		/// </summary>
		private async Task NotifyObserver(bool rangeChanged = false)
		{
			if (_indicationObserver != null)
			{
				await _indicationObserver.IndicationChanged(rangeChanged).ConfigureAwait(false);
			}
		}
	}
}
