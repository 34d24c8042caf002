/*
 * Backs one editable mass indication: a numeric value with a weighing range, a readability, and
 * two edit modes, manual entry and direct device connection. Every change to Indication passes
 * through a BeforeChange handler. The handler validates the value and saves it through the
 * mediator with the SetReadingCommand, first asking for an audit reason when the reading is
 * already confirmed. ChangeRequestDefinitions supplies the get-reading query and set-reading
 * command, so it must be called before any save or comparison runs. Stepping the range asks the
 * mediator for the next or previous range and copies that range's readability into the
 * indication's step and format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MediatR;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Application.Extensions;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.Extensions;

namespace NorreRo.CommonUi.ScreenElements.General.ViewModel
{
	public abstract class BaseIndicationViewModel : HubValidableModel, IIndicationViewModel, IIndicationReadingViewModel
	{
		private bool _isDisposed;
		/// <summary>
		/// Supplied by ChangeRequestDefinitions and sent to read the stored reading when checking
		/// whether a confirmed value has changed.
		/// </summary>
		private GetReadingQuery _getReadingQuery;
		/// <summary>
		/// One command instance is reused: SetReading overwrites its value, source, reason and
		/// range before every send.
		/// </summary>
		private SetReadingCommand _setReadingCommand;
		private RelayCommand _increaseRangeCommand;
		private RelayCommand _decreaseRangeCommand;
		private RelayCommand _getDeviceReadingCommand;
		private RelayCommand _confirmCommand;

		public abstract Task Initialize(CancellationToken cancellationToken);

		#region Properties

		/// <summary>
		/// The range the current value belongs to; SetIndication and range stepping set it, and
		/// every saved reading carries it.
		/// </summary>
		protected WeighingRangeId? CurrentRangeId { get; set; }
		protected IEventSubscriptionManager SubscriptionManager { get; }
		protected IMediator Mediator { get; }
		protected IVisualizationService VisualizationService { get; }
		protected IAuditabilityDialogFactory AuditabilityDialogFactory { get; }
		protected IDirectConnectionService DirectConnectionService { get; }

		public MassUnitOfMeasure UnitOfMeasure { get; }
		public TestReadingId Id { get; protected set; }
		public NumericViewModelProperty<decimal> Indication { get; }
		public NumericViewModelProperty<decimal> Readability { get; }
		public ViewModelProperty<bool?> ManualEditEnabled { get; init; }
		public ViewModelProperty<bool> DirectConnectionEnabled { get; init; }
		public ViewModelProperty<bool> IsConfirmed { get; }
		public event EventHandler<ValueChangedEventArgs<WeighingRangeId>> RangeChanged;

		#endregion
		#region Commands

		/// <summary>
		/// Created on first read, after which the same instance is returned.
		/// </summary>
		public ICommand IncreaseRangeCommand
		{
			get
			{
				_increaseRangeCommand ??= new RelayCommand(IncreaseRange, CanIncreaseRange);

				return _increaseRangeCommand;
			}
		}

		public ICommand DecreaseRangeCommand
		{
			get
			{
				_decreaseRangeCommand ??= new RelayCommand(DecreaseRange, CanDecreaseRange);

				return _decreaseRangeCommand;
			}
		}

		public ICommand GetDeviceReadingCommand
		{
			get
			{
				_getDeviceReadingCommand ??= new RelayCommand(GetDeviceReading, CanGetDeviceReading);

				return _getDeviceReadingCommand;
			}
		}

		public ICommand ConfirmCommand
		{
			get
			{
				_confirmCommand ??= new RelayCommand(ConfirmIndication, CanConfirmIndication);

				return _confirmCommand;
			}
		}

		#endregion

		/// <summary>
		/// Both arguments are required, and later saves and change checks use these instances, so
		/// call this before any edit reaches OnIndicationBeforeChange.
		/// </summary>
		public void ChangeRequestDefinitions(GetReadingQuery readingQuery, SetReadingCommand readingCommand)
		{
			_getReadingQuery = readingQuery ?? throw new ArgumentNullException(nameof(readingQuery));
			_setReadingCommand = readingCommand ?? throw new ArgumentNullException(nameof(readingCommand));
		}

		protected virtual async Task<bool> OnIndicationBeforeChange(BeforeChangeEventArgs<decimal?> e)
		{
			if (e == null)
			{
				throw new ArgumentNullException(nameof(e));
			}

			// A change raised without a ValueSource context is treated as the enum's default
			// source.
			var source = e.ChangeContext is ValueSource context
				? context
				: default;

			var validationResults = ValidateValue(e.NewValue);

			// On a validation failure nothing is saved and the change is not cancelled; the method
			// still returns true.
			if (validationResults.Any())
			{
				return true;
			}

			var value = e.NewValue.GetValueOrDefault();

			// Unconfirmed reading: it is saved at once with no reason, and the pending change is
			// cancelled.
			if (!IsConfirmed)
			{
				await SetReading(value, source, ValueChangeReason.None).ConfigureAwait(true);

				e.CancelChange = true;

				return true;
			}

			var isHasChanges = await ReadingValueOrRangeChanged(value)
				.ConfigureAwait(true);

			// Confirmed reading whose stored value and range already match: there is nothing to
			// save or audit, and the change is left to go ahead.
			if (!isHasChanges)
			{
				return true;
			}

			// AuditabilityDialogViewModel handling
			AuditabilityDialogViewModel auditabilityVM = null;

			try
			{
				// Confirmed reading that differs: a reason must be chosen in the modal dialog
				// before saving, and a dismissed dialog saves nothing. The change is cancelled in
				// both cases.
				auditabilityVM = AuditabilityDialogFactory.Create();

				// show AuditabilityDialog
				var result = VisualizationService.ShowModalWorkspace(auditabilityVM);

				if (result)
				{
					await SetReading(value, source, auditabilityVM.SelectedReason.Value.Reason).ConfigureAwait(true);
				}
			}
			finally
			{
				// Release runs even if Create or the dialog throws; if Create throws, Release
				// receives null.
				AuditabilityDialogFactory.Release(auditabilityVM);
			}

			// AuditabilityDialogViewModel handling

			e.CancelChange = true;

			return true;
		}

		private async void IndicationOnBeforeChange(object sender, BeforeChangeEventArgs<decimal?> e)
		{
			// As an async void handler, this re-evaluates the edit mode only after the save or
			// dialog finishes, and only when the override returns true. The base version returns
			// true on every path that does not throw.
			var result = await OnIndicationBeforeChange(e).ConfigureAwait(true);

			if (result)
			{
				EvaluateAvailableEditMode(e.ChangeContext);
			}
		}

		public virtual void SetReadonly(bool isReadonly)
		{
			// After the read-only state changes, the bindings for both range commands and both
			// edit-mode flags are notified so their enabled state is read again. The range
			// commands report false while Indication is read-only.
			Indication.IsReadonly = isReadonly;

			RaisePropertyChanged(nameof(IncreaseRangeCommand));

			if (IncreaseRangeCommand is RelayAsyncCommand increaseRangeCommand)
			{
				increaseRangeCommand.RaiseCanExecuteChanged();
			}

			RaisePropertyChanged(nameof(DecreaseRangeCommand));

			if (DecreaseRangeCommand is RelayAsyncCommand decreaseRangeCommand)
			{
				decreaseRangeCommand.RaiseCanExecuteChanged();
			}

			RaisePropertyChanged(nameof(ManualEditEnabled));
			RaisePropertyChanged(nameof(DirectConnectionEnabled));
		}

		public virtual void SetIndication(RangedNumeric value, bool raiseAfterChange)
		{
			// Raises AfterChange only when asked and never BeforeChange, so loading a value does
			// not save it or open the audit dialog.
			Indication.Populate(value, raiseAfterChange
				? ValueChangeEvents.AfterChange
				: ValueChangeEvents.None);

			Indication.Minimum = value.Minimum;
			Indication.Maximum = value.Maximum;

			// The bounds are set before validating so the value is checked against this range.
			Indication.Validate();

			// Readability shows the step size: a Decrement of 0.01 gives 0.01, and a Decrement of
			// 0 or less gives null.
			Readability.Value = Indication.Decrement > 0
				? Indication.Decrement
				: null;
			CurrentRangeId = value.RangeId;
		}

		protected async Task SetReading(decimal value, ValueSource source, ValueChangeReason reason)
		{
			_setReadingCommand.Value = value;
			_setReadingCommand.Source = source;
			_setReadingCommand.Reason = reason;
			_setReadingCommand.RangeId = CurrentRangeId;

			// ConfigureAwait(true) keeps the continuation on the UI thread, where callers go on to
			// change view-model properties.
			await Mediator.Send(_setReadingCommand).ConfigureAwait(true);
		}

		#region Get Device Reading

		protected virtual void GetDeviceReading()
		{
			const ValueChangeEvents invalidValueSourceSelectEvent =
				ValueChangeEvents.BeforeChange
				| ValueChangeEvents.AfterChange;

			// When direct connection is on and manual editing is true or still unset, manual
			// editing is reset to unset, raising both events.
			if (DirectConnectionEnabled && (ManualEditEnabled.Value ?? true))
			{
				ManualEditEnabled.SetValue(default(bool?), invalidValueSourceSelectEvent);
			}

			// The service calls back with the device value, and SetIndicationDirectConnection
			// feeds it through the same BeforeChange path as a typed value.
			DirectConnectionService.UpdateIndication(SetIndicationDirectConnection);
		}

		protected virtual bool CanGetDeviceReading() => true;

		#endregion
		#region Confirm Indication

		/// <summary>
		/// Awaits the async check on the UI thread. A positive result re-raises BeforeChange with
		/// the current value, sending it through the same save or audit path as a typed edit.
		/// </summary>
		protected virtual async void ConfirmIndication()
		{
			var result = await EvaluateValueConfirmRequired(Indication.Value).ConfigureAwait(true);

			if (!result)
			{
				return;
			}

			Indication.Populate(Indication.Value, ValueChangeEvents.BeforeChange);
		}

		protected virtual bool CanConfirmIndication() => true;

		private async Task<bool> EvaluateValueConfirmRequired(decimal? value)
		{
			// Unconfirmed: confirming always goes ahead, and an unset manual-edit flag becomes
			// true.
			if (!IsConfirmed)
			{
				if (!ManualEditEnabled.Value.HasValue)
				{
					ManualEditEnabled.Populate(true, ValueChangeEvents.BeforeChange
						| ValueChangeEvents.AfterChange);
				}
				return true;
			}

			// Confirmed: confirming goes ahead only when the stored reading differs from the value
			// or the range.
			return await ReadingValueOrRangeChanged(value).ConfigureAwait(true);
		}

		private async Task<bool> ReadingValueOrRangeChanged(decimal? value)
		{
			var getReadingQueryResult = await Mediator.Send(_getReadingQuery)
				.ConfigureAwait(true);

			// Reports a change when the stored rounded value differs from value, when nothing is
			// stored but value is set, or when the stored range differs from CurrentRangeId.
			// Example: stored 12.35 in range A with value 12.35 and current range A gives false;
			// value 12.40 gives true; no stored reading, a null value and no current range gives
			// false.
			return (getReadingQueryResult.HasValue
					? getReadingQueryResult.GetValueOrDefault().RoundedValue != value
					: value.HasValue)
				|| (getReadingQueryResult?.RangeId != CurrentRangeId);
		}

		#endregion

		#region Set Indication Direct Connection

		private void SetIndicationDirectConnection(decimal? indication)
		{
			// Device values are tagged as Manual source and raise only BeforeChange, so they are
			// saved or audited like typed input.
			Indication.SetValue(indication, ValueSource.Manual, ValueChangeEvents.BeforeChange);
		}
		#endregion

		private void EvaluateAvailableEditMode(object changeContext)
		{
			// A Manual-source change, which includes device readings, switches manual editing off
			// while direct connection is on, and nothing more happens.
			if (changeContext is ValueSource source
			&& source == ValueSource.Manual)
			{
				if (DirectConnectionEnabled)
				{
					ManualEditEnabled.Populate(false, ValueChangeEvents.BeforeChange
						| ValueChangeEvents.AfterChange);
				}

				return;
			}

			// Any other valid change, when manual editing is not switched off, selects manual
			// mode: the flag becomes true if unset, and direct connection is turned off.
			if (Indication.IsValid
				&& (ManualEditEnabled.Value ?? true))
			{
				if (ManualEditEnabled.Value == null)
				{
					ManualEditEnabled.Populate(true, ValueChangeEvents.BeforeChange
						| ValueChangeEvents.AfterChange);
				}

				DirectConnectionEnabled.Populate(false, ValueChangeEvents.BeforeChange
					| ValueChangeEvents.AfterChange);
			}
		}

		#region IncreaseRange

		protected virtual void IncreaseRange()
		{
			// Read-only state blocks stepping even when the command is executed directly.
			if (Indication.IsReadonly)
			{
				return;
			}

			var query = new GetNextRangeQuery
			{
				RangeId = CurrentRangeId,
				Value = Indication.Value
			};

			// Blocks until the mediator answers; a null result leaves the range and step
			// unchanged.
			var result = Mediator.Send(query).GetAwaiter().GetResult();

			if (result == null)
			{
				return;
			}

			// The range's readability becomes the Readability value, the display format, and both
			// step sizes together.
			CurrentRangeId = result.RangeId;
			Readability.Value = result.DValue;
			Indication.FormatString = result.DValue.Format;
			Indication.Increment = Indication.Decrement = result.DValue;

			// Listeners receive the new range id.
			RangeChanged?.Invoke(this, new ValueChangedEventArgs<WeighingRangeId>(CurrentRangeId.Value));
		}

		protected virtual bool CanIncreaseRange()
		{
			if (Indication.IsReadonly)
			{
				return false;
			}

			var query = new GetNextRangeQuery
			{
				RangeId = CurrentRangeId,
				Value = Indication.Value
			};

			var result = Mediator.Send(query).GetAwaiter().GetResult();

			// The same query is sent on every CanExecute check, and the command is enabled only
			// when a next range exists.
			return result?.RangeId != null;
		}

		#endregion
		#region DecreaseRange

		/// <summary>
		/// Same steps as IncreaseRange, using the previous range.
		/// </summary>
		protected virtual void DecreaseRange()
		{
			if (Indication.IsReadonly)
			{
				return;
			}

			var query = new GetPreviousRangeQuery
			{
				RangeId = CurrentRangeId,
				Value = Indication.Value
			};

			var result = Mediator.Send(query).GetAwaiter().GetResult();

			if (result == null)
			{
				return;
			}

			CurrentRangeId = result.RangeId;
			Readability.Value = result.DValue;
			Indication.FormatString = result.DValue.Format;
			Indication.Increment = Indication.Decrement = result.DValue;

			RangeChanged?.Invoke(this, new ValueChangedEventArgs<WeighingRangeId>(CurrentRangeId.Value));
		}

		protected virtual bool CanDecreaseRange()
		{
			if (Indication.IsReadonly)
			{
				return false;
			}

			var query = new GetPreviousRangeQuery
			{
				RangeId = CurrentRangeId,
				Value = Indication.Value
			};

			var result = Mediator.Send(query).GetAwaiter().GetResult();

			// Enabled only when a previous range exists.
			return result?.RangeId != null;
		}
		#endregion
		#region IValidable

		/// <summary>
		/// Validators and notifiers are stored on Indication, not on this view model.
		/// </summary>
		public void AddValidator(IValidator<decimal?> validator)
		{
			Indication.AddValidator(validator);
		}

		public void RemoveValidator(IValidator<decimal?> validator)
		{
			Indication.RemoveValidator(validator);
		}
		#endregion
		#region IEditable Members

		/// <summary>
		/// Saving only detaches this view model's event subscriptions; readings are already saved
		/// as each change is made.
		/// </summary>
		public virtual Task Save(CancellationToken cancellationToken)
		{
			SubscriptionManager.UnsubscribeAllSubscriptions(this);

			return Task.CompletedTask;
		}

		#endregion

		#region IDisposable

		protected override void Dispose(bool disposing)
		{
			// The guard makes cleanup run once, while base.Dispose is still called on every call.
			if (!_isDisposed)
			{
				if (disposing)
				{
					// Detaches validation and the BeforeChange handler so a later change cannot
					// send commands from a disposed model.
					RemoveValidables(Indication);
					Indication.BeforeChange -= IndicationOnBeforeChange;
					// Unsubscribe from events
					SubscriptionManager.UnsubscribeAllSubscriptions(this);
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}

		#endregion
		#region IIndicationViewModel

		#region  PRIRONOR.WPF.MVVM IValidable<decimal?> implementation

		public bool HasValidator(IValidator<decimal?> validator) => Indication.HasValidator(validator);

		public void AddNotifier(INotifier<decimal?> notifier)
		{
			Indication.AddNotifier(notifier);
		}

		public void RemoveNotifier(INotifier<decimal?> notifier)
		{
			Indication.RemoveNotifier(notifier);
		}

		public bool HasNotifier(INotifier<decimal?> notifier) => Indication.HasNotifier(notifier);

		/// <summary>
		/// Runs Indication's validators on a candidate value without assigning it;
		/// OnIndicationBeforeChange uses this to test the new value.
		/// </summary>
		public IEnumerable<IChangeableString> ValidateValue(decimal? value)
		{
			return Indication.ValidateValue(value);
		}

		#endregion

		#endregion
	}
}
