/*
 * View model for the load of one test point, built around a numeric Load property whose edits are
 * intercepted. Its BeforeChange handler cancels the direct edit and instead picks weights from the
 * available weight sets, sums their CMV, rewrites the TestLoadDto and sends the set command
 * through the mediator. Initialize must run first: it stores the command, point id and unit,
 * subscribes to load-changed events and fetches the selected weight sets and the CMV flag.
 * Incoming events and SetTestLoad fill Load and Cmv from a DTO, and a modal lookup lets the user
 * pick weights directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MediatR;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using PRIRONOR.Certificates.DDD.Core.Application.Extensions;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.WeightSets;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel
{
	/// <inheritdoc cref="ITestLoadViewModel"/>
	public class TestLoadViewModel:
		HubValidableModel,
		ITestLoadViewModel
	{
		#region Fields
		/// <summary>
		/// Supplied by Initialize and null before it; TryUpdateLoad reuses this one instance,
		/// overwriting its TestLoad and Reason before each send.
		/// </summary>
		private PRIRONOR.Certificates.Shared.Application.Common.Commands.SetTestLoadCommand _setValueCommand;
		private bool _isReadonly;
		private bool _isWeightChangeAvailable = true;
		private RelayCommand _testLoadLookupCommand;
		private IChangeableString _toolTip;
		private readonly IVisualizationService _visualizationService;
		private readonly PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.IWeightSelectionService _weightSelectionProvider;
		private readonly ITestLoadLookupWorkspaceFactory _lookupWorkspaceFactory;
		private readonly IEventSubscriptionManager _eventSubscriptionManager;
		private readonly IWeightUnitConversion _weightUnitConversion;
		private readonly IMediator _mediator;
		/// <summary>
		/// Filled by Initialize and handed to the weight selection service on every typed load
		/// change.
		/// </summary>
		private IReadOnlyCollection<WeightSetDto> _availableWeightSets;
		private bool _isDisposed;
		#endregion

		#region Properties
		/// <summary>
		/// Values are clipped to the minimum only; maximum clipping is switched off.
		/// </summary>
		public NumericViewModelProperty<decimal> Load { get; } = new NumericViewModelProperty<decimal>
		{
			ClipValueToMin = true,
			ClipValueToMax = false,
			ClipValueToMinMax = false
		};

		public MassUnitOfMeasure UnitOfMeasure { get; private set; }

		/// <summary>
		/// Display only; filled from TestLoad.Cmv in InternalSetTestLoad, or cleared when the DTO
		/// has none.
		/// </summary>
		public NumericViewModelProperty<decimal> Cmv { get; } = new NumericViewModelProperty<decimal>
		{
			IsReadonly = true
		};

		/// <summary>
		/// True if cmv should be calculated for the load.
		/// </summary>
		public bool UseCmv { get; private set; }

		public TestPointId PointId { get; private set; }

		public TestLoadDto TestLoad { get; private set; }

		public bool IsReadonly
		{
			get => _isReadonly;
			set
			{
				// Load's own read-only flag is kept in step with this view model's flag.
				Load.IsReadonly = _isReadonly = value;
				RaisePropertyChanged();
				RaisePropertyChanged(nameof(TestLoadLookupCommand));
			}
		}

		public bool IsWeightChangeAvailable
		{
			get => _isWeightChangeAvailable;
			set
			{
				_isWeightChangeAvailable = value;
				RaisePropertyChanged();
				RaisePropertyChanged(nameof(TestLoadLookupCommand));
			}
		}

		/// <summary>
		/// Created lazily; it can execute once a TestLoad DTO is set, whatever IsReadonly or
		/// IsWeightChangeAvailable say.
		/// </summary>
		public ICommand TestLoadLookupCommand =>
			_testLoadLookupCommand ?? (_testLoadLookupCommand = new RelayCommand(TestLoadLookup, () => TestLoad != null));

		public IChangeableString ToolTip
		{
			get => _toolTip;
			set
			{
				if(_toolTip == value)
					return;

				_toolTip = value;
				RaisePropertyChanged();
			}
		}
		#endregion

		public event EventHandler<BeforeChangeEventArgs<decimal?>> BeforeChange;
		public event EventHandler<AfterChangeEventArgs> AfterChange;
		public event EventHandler<AfterValueChangeEventArgs<decimal?>> AfterValueChange;

		public TestLoadViewModel(
			IVisualizationService visualizationService,
			PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.IWeightSelectionService weightSelectionProvider, 
			IWeightUnitConversion weightUnitConversion, 
			ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory, 
			IEventSubscriptionManager eventSubscriptionManager,
			IMediator mediator,
			TestLoadTranslations translation
		)
		{
			_visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
			_weightSelectionProvider = weightSelectionProvider ?? throw new ArgumentNullException(nameof(weightSelectionProvider));
			_lookupWorkspaceFactory = lookupWorkspaceFactory ?? throw new ArgumentNullException(nameof(lookupWorkspaceFactory));
			_eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
			_weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));

			Load.AfterChange += LoadOnAfterChange;
			Load.AfterValueChange += LoadOnAfterValueChange;
			Load.BeforeChange += LoadOnBeforeChange;
			// A null load fails with TestLoadRequired. Otherwise, once a DTO exists, the load must
			// equal the nominal masses of its used weights, summed in grams and converted to
			// UnitOfMeasure; weights of 500 g and 200 g in kilograms give 0.7, so only 0.7 passes.
			// The weights query blocks on every validation.
			Load.NotNull(ChangeableString.Create<TestLoadTranslations>(translation, x => x.TestLoadRequired)).Must(l =>
			{
				if(!l.HasValue || TestLoad == null)
				{
					return true;
				}

				WeightSetItemDto[] weightSetItems = _mediator.Send(new GetWeightsQuery { WeightIds = TestLoad.UsedWeights }).GetAwaiter().GetResult();
				return l.Value == weightUnitConversion.Convert(weightSetItems.Sum(w => w.NominalInGrams), MassUnitOfMeasure.Gram, UnitOfMeasure);
			}, ChangeableString.Create<TestLoadTranslations>(translation, x => x.CouldNotFindWeightSets));
			Load.NotNull(ChangeableString.Create<TestLoadTranslations>(translation, x => x.TestLoadRequired));
			AddValidables(Load);
			AddNotifiables(Load);
		}

		/// <summary>
		/// Subscribers may cancel first, and a read-only view also cancels. Otherwise the value
		/// goes to TryUpdateLoad. The change is then always cancelled, so Load is not set here;
		/// only the DTO is updated and the command sent.
		/// </summary>
		private void LoadOnBeforeChange(object sender, BeforeChangeEventArgs<decimal?> e)
		{
			BeforeChange?.Invoke(this, e);

			e.CancelChange = e.CancelChange || IsReadonly;
			if(!e.CancelChange)
				TryUpdateLoad(e.NewValue);
			e.CancelChange = true;
		}

		/// <summary>
		/// With weightIds, as from the lookup dialog, those weights are used as given. Otherwise
		/// the selection service picks weights for the load converted to grams, taking UseCmv into
		/// account. A null load does nothing. TestLoad and the command must already be set.
		/// </summary>
		private void TryUpdateLoad(decimal? load, IEnumerable<WeightId> weightIds = null)
		{
			if(!load.HasValue)
				return;

			var selectedWeights = weightIds?.ToArray() ?? _weightSelectionProvider
									.SelectWeights(_availableWeightSets, _weightUnitConversion.Convert(load.Value, UnitOfMeasure, MassUnitOfMeasure.Gram), UseCmv)
									.weights.ToArray();
			// LINQ Sum over nullable values skips weights that have no CMV.
			var totalCmv = _mediator.Send(new GetWeightsQuery { WeightIds = selectedWeights }).GetAwaiter().GetResult()
				.Sum(w => w.CmvInGrams);
			// CMV stays empty when UseCmv is off, otherwise the gram total is converted back to
			// UnitOfMeasure.
			var cmv = UseCmv && totalCmv.HasValue
				? Numeric.Create(_weightUnitConversion.Convert(totalCmv.Value, MassUnitOfMeasure.Gram, UnitOfMeasure))
				: new Numeric();

			// Keeps the existing DTO's minimum, maximum and step and only replaces the value.
			TestLoad.TestLoad = RangedNumeric.Create(
				load.Value,
				TestLoad.TestLoad.Minimum,
				TestLoad.TestLoad.Maximum,
				TestLoad.TestLoad.IncrementDeltaStep);
			TestLoad.Cmv = cmv;
			TestLoad.UsedWeights = selectedWeights;

			// Validation runs after UsedWeights is replaced, so the nominal-weight rule checks the
			// new selection.
			Load.Validate();
			Load.RefreshNotifications();
			_setValueCommand.TestLoad = TestLoad;
			_setValueCommand.Reason = ValueChangeReason.Load;
			// Blocks until the mediator has handled the command.
			_mediator.Send(_setValueCommand).GetAwaiter().GetResult();
		}

		private void LoadOnAfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
		{
			AfterValueChange?.Invoke(this, e);
		}

		private void LoadOnAfterChange(object sender, AfterChangeEventArgs e)
		{
			AfterChange?.Invoke(this, e);
		}

		public async Task Initialize<TLoadEvent>(
			TestPointId pointId,
			MassUnitOfMeasure uom,
			SetTestLoadCommand setValueCommand,
			CancellationToken cancellationToken) where TLoadEvent : PointLoadChangedEvent
		{
			// A null command throws before any other state is set.
			_setValueCommand = setValueCommand ?? throw new ArgumentNullException(nameof(setValueCommand));
			PointId = pointId;
			UnitOfMeasure = uom;
			// The handler receives events for every point and filters by PointId in LoadChanged.
			_eventSubscriptionManager.Subscribe<TLoadEvent>(this, (evt, ct) => LoadChanged(evt, ct));
			var response = await _mediator.Send(new GetSelectedWeightSetsQuery(), cancellationToken).ConfigureAwait(true);
			// UseCmv and WeightSets are read through .Value on the response.
			UseCmv = response.UseCmv.Value;
			_availableWeightSets = response.WeightSets.Value;
		}

		private Task LoadChanged(PointLoadChangedEvent evt, CancellationToken cancellationToken)
		{
			// Events for other test points are ignored.
			if(evt.PointId != PointId)
				return Task.CompletedTask;

			InternalSetTestLoad(evt.TestLoad, ValueChangeEvents.BeforeChange | ValueChangeEvents.AfterChange);
			return Task.CompletedTask;
		}

		public void SetTestLoad(TestLoadDto value, ValueChangeEvents events)
		{
			// Only this public entry refuses while read-only; updates from LoadChanged skip the
			// check.
			if(IsReadonly)
				throw new ReadOnlyException("Test load is in read only mode");

			InternalSetTestLoad(value, events);
		}

		private void InternalSetTestLoad(TestLoadDto value, ValueChangeEvents events)
		{
			// A null DTO throws before Load or Cmv are touched.
			TestLoad = value ?? throw new ArgumentNullException(nameof(value));
			Load.Populate(value.TestLoad, events);
			if(TestLoad.Cmv.HasValue)
				Cmv.Populate(TestLoad.Cmv.Value, events);
			else
				Cmv.SetValue(null, events);
			Load.Validate();
			Load.RefreshNotifications();
		}

		private void TestLoadLookup()
		{
			if(TestLoad == null)
				return;

			// The dialog opens with the current load, or 0 when it is empty, and the current
			// weights; weight editing in it is locked when IsWeightChangeAvailable is false.
			var model = _lookupWorkspaceFactory.CreateWorkspace(Load.Value.GetValueOrDefault(), UnitOfMeasure, !IsWeightChangeAvailable, TestLoad.UsedWeights);

			try
			{
				var dialogResult = _visualizationService.ShowModalWorkspace(model);
				if(!dialogResult || IsReadonly)
					return;

				// Runs only on a confirmed dialog when not read-only. It keeps the current load and takes the weights
				// chosen in the dialog. The workspace is released even if the update throws.
				TryUpdateLoad(Load.Value, model.SelectedWeights);
			}
			finally
			{
				_lookupWorkspaceFactory.Release(model);
			}
		}

		/// <summary>
		/// The validator, notifier and value members forward to Load, so rules and notifications
		/// attached here apply to the load field itself.
		/// </summary>
		public void AddValidator(IValidator<decimal?> validator)
		{
			Load.AddValidator(validator);
		}

		public void RemoveValidator(IValidator<decimal?> validator)
		{
			Load.RemoveValidator(validator);
		}

		public bool HasValidator(IValidator<decimal?> validator)
		{
			return Load.HasValidator(validator);
		}

		public IEnumerable<IChangeableString> ValidateValue(decimal? value)
		{
			return Load.ValidateValue(value);
		}

		public void AddNotifier(INotifier<decimal?> notifier)
		{
			Load.AddNotifier(notifier);
		}

		public void RemoveNotifier(INotifier<decimal?> notifier)
		{
			Load.RemoveNotifier(notifier);
		}

		public bool HasNotifier(INotifier<decimal?> notifier)
		{
			return Load.HasNotifier(notifier);
		}

		/// <summary>
		/// Goes through Load.SetValue, so the BeforeChange interception applies whenever that event
		/// is among those raised.
		/// </summary>
		public void SetValue(decimal? value, object changeContext, ValueChangeEvents eventsToRaise)
		{
			Load.SetValue(value, changeContext, eventsToRaise);
		}

		public void SetValue(decimal? value, ValueChangeEvents eventsToRaise)
		{
			Load.SetValue(value, eventsToRaise);
		}

		/// <summary>
		/// Detaches the event subscriptions and Load handlers and disposes Load and Cmv only once;
		/// the flag makes later calls skip this, while base Dispose still runs each time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(!_isDisposed)
			{
				if (disposing)
				{
					_eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
					RemoveValidables(Load);
					RemoveNotifiables(Load);

					Load.AfterChange -= LoadOnAfterChange;
					Load.AfterValueChange -= LoadOnAfterValueChange;
					Load.BeforeChange -= LoadOnBeforeChange;
					Load.Dispose();
					Cmv.Dispose();
				}
				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
