/*
 * Wraps one weight-set DTO and its opinion messages for display in the selection screen. An
 * editable Order property writes its value back into the DTO, and the DTO's read-only fields are
 * passed through as properties. The highest message severity drives sorting and error state.
 * Deletion does not remove anything itself: the command detaches the order write-back and raises
 * DeleteRequired so a subscriber can act on the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet
{
	public class WeightSetModel : IWeightSetModel, IValidable
	{
		/// <summary>
		/// Opinion messages for this set, kept so they can be listed, filtered for errors and
		/// ranked by severity.
		/// </summary>
		private readonly OpinionMessage[] _messages;
		private RelayCommand _deleteCommand;
		
		/// <summary>
		/// Subscribers are stored in a weak event source rather than a plain delegate field.
		/// </summary>
		public event EventHandler<EventArgs> DeleteRequired
		{
			add => _deleteRequiredEventSource.Subscribe(value);
			remove => _deleteRequiredEventSource.Unsubscribe(value);
		}

		private readonly WeakEventSource<EventArgs>
			_deleteRequiredEventSource = new WeakEventSource<EventArgs>();

		/// <summary>
		/// Editable position that starts from the DTO's order and is copied back to the DTO after
		/// each change.
		/// </summary>
		public ViewModelProperty<int> Order { get; } = new ViewModelProperty<int>(ViewModelPropertyOptions.Default);

		public bool IsEnabled { get; set; } = true;

		public WeightSetModel(WeightSetDto weightSet, OpinionMessage[] messages)
		{
			Dto = weightSet ?? throw new ArgumentNullException(nameof(weightSet));
			_messages = messages;
			// A DTO without an order starts at 0 here; it is filled before the handler is attached
			// so this first value is not written back.
			Order.InitialPopulate(weightSet.Order ?? 0);
			Order.AfterChange += UpdateDtoOrder;
			// Keeps the highest severity among the messages, or null when there are none, so the
			// comparers can treat message-free sets separately.
			MessageSeverity = messages?.Length > 0 ? messages.Max(x => x.Severity): (OpinionSeverity?)null;
		}

		public WeightSetClass Class => Dto.Class;
		public string WeightSetNumber => Dto.WeightSetNumber;
		public string CertificateNumber => Dto.CertificateNumber;
		public DateTime IssueDate => Dto.IssueDate;
		public DateTime CalibrationDueDate => Dto.CalibrationDueDate;
		public string Description1 => Dto.Description1;
		public string Description2 => Dto.Description2;
		/// <summary>
		/// Deletion is offered only for sets that are not imported, not in use and still enabled.
		/// </summary>
		public bool CanBeDeleted => !Dto.IsImported && IsEnabled && !Dto.InUse;
		
		/// <summary>
		/// The command is built once on first access and then reused.
		/// </summary>
		public ICommand DeleteCommand => _deleteCommand ??= new RelayCommand(Delete, CanBeDeleted);

		public OpinionSeverity? MessageSeverity { get; }
		
		/// <summary>
		/// Lists messages with the most severe first.
		/// </summary>
		public IEnumerable<OpinionMessage> Opinions => _messages.OrderByDescending(x => x.Severity);

		private void Delete()
		{
			// Detaching first stops later order edits on a removed item from changing its DTO.
			Order.AfterChange -= UpdateDtoOrder;
			_deleteRequiredEventSource.Raise(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// The int value is narrowed to short to fit the DTO field.
		/// </summary>
		private void UpdateDtoOrder(object sender, EventArgs e) => Dto.Order = (short?)Order.Value ;

		
		public WeightSetDto Dto { get; }
		
		/// <summary>
		/// True only when the highest severity is Error.
		/// </summary>
		public bool HasError => MessageSeverity == OpinionSeverity.Error;

		public bool Validate()
		{
			return _messages.Any(x => x.Severity == OpinionSeverity.Error);
		}
		
		public IEnumerable<IChangeable> ValidationTriggerSources => Enumerable.Empty<IChangeable>();

		public void AddValidationTriggerSource(IChangeable changeable)
		{
		}

		public void RemoveValidationTriggerSource(IChangeable changeable)
		{
		}

		public IValidable ValidateAfterChangeOf(params IChangeable[] changeables) => this;

		public IValidable RemoveValidateAfterChangeOf(params IChangeable[] changeables) => this;

		public bool HasValidationTriggerSource(IChangeable changeable) => true;

		/// <summary>
		/// Yields the message text of each Error-severity opinion.
		/// </summary>
		public IEnumerable<IChangeableString> Errors => _messages.Where(x => x.Severity == OpinionSeverity.Error).Select(x=>x.Message);

		public bool IsValid => !HasError;
		
		public event EventHandler ValidationStatusChanged;

		public event EventHandler<ValidationElementStatusChangedEventArgs> ValidationElementStatusChanged;

		public event EventHandler<ElementChangedEventArgs> ElementChanged;

		protected void RaiseElementChanged()
		{
			ElementChanged?.Invoke(this, new ElementChangedEventArgs(this));
		}

		protected void RaiseValidationStatusChanged()
		{
			ValidationStatusChanged?.Invoke(this, new EventArgs());
		}

		protected void RaiseValidationElementStatusChanged()
		{
			ValidationElementStatusChanged?.Invoke(this, new ValidationElementStatusChangedEventArgs(this));
		}
	}
}
