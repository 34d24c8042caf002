/*
 * Backs the execution part of a static repeatability test screen: it holds one indication view
 * model per indication DTO and decides whether the whole set is valid. Indications are built
 * through the factory, each tagged with the current range number and its position text, and each
 * shares the mass-unit property and gets the given observer. Because the range number and unit are
 * read when indications are built, SetRangeNumber and the unit must be set before
 * CreateIndications runs. Initialize(dto) builds the collection, validates it and then runs base
 * initialization. RestartIndications tears the set down and rebuilds it, and SetData pushes
 * per-indication state and screen flags in silently.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State.Indications;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel
{
	public class StaticRepeatabilityTestExecutionViewModel : HubValidableModel, IReadOnlyScreenElement, IRestartableScreenElement
	{
		private readonly IIndicationViewModelFactory _indicationViewModelFactory;
		private readonly IMediator _mediator;
		private readonly ProgressScreenSubWorkflowState _state;
		private readonly StaticRepeatabilityTranslations _translations;

		private int _rangeNo;
		private bool _isDisposed;

		public override bool IsValid
		{
			get
			{
				// A null collection (before creation, or after ClearIndications) makes the screen
				// invalid.
				if (Indications.Value != null)
				{
					// Every indication must be both valid and confirmed before base validity is
					// consulted; an empty collection passes this check, so then only base.IsValid
					// decides.
					if (Indications.Value.All(x => x.IsValid && (bool) x.IsConfirmed))
					{
						return base.IsValid;
					}
				}

				return false;
			}
		}

		public ICommand ResetFocusedIndications { get; set; }

		public ViewModelProperty<ObservableCollection<StaticRepeatabilityIndicationViewModel>> Indications { get; } =
			new ViewModelProperty<ObservableCollection<StaticRepeatabilityIndicationViewModel>>();

		public string ResetFocusedIndicationsName
		{
			get
			{
				return nameof(ResetFocusedIndications);
			}
		}

		public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>();
		
		public ViewModelProperty<bool> IndicationsEnabled { get; } = new ViewModelProperty<bool>(false);

		public NumericViewModelPropertyEx<decimal> MPE { get; }

		public StaticRepeatabilityTestExecutionViewModel(ILogger logger,
			IIndicationViewModelFactory indicationViewModelFactory,
			IMediator mediator, IWorkflowStateHook workflowStateHook,
			StaticRepeatabilityTranslations translations) :
			base(logger, translations)
		{
			_indicationViewModelFactory =
				indicationViewModelFactory ?? throw new ArgumentNullException(nameof(indicationViewModelFactory));
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
			_translations = translations ?? throw new ArgumentNullException(nameof(translations));
			
			MPE = new NumericViewModelPropertyEx<decimal>(nameof(MPE), translations, true);

			if (workflowStateHook == null)
			{
				throw new ArgumentNullException(nameof(workflowStateHook));
			}

			// The sub-workflow state is fetched once from the hook at construction.
			_state = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

			// Registering the property as a validable lets base validation cover the indication
			// collection.
			AddValidables(Indications);
		}

		public async Task<bool> Save(CancellationToken cancellationToken)
		{
			// All indication saves run concurrently, and the result is true only if each returned
			// true; an empty collection yields true.
			return (await Task.WhenAll(Indications.Value.Select(x => x.Save(cancellationToken))).ConfigureAwait(true))
				.All(saved => saved);
		}

		public Task Restart(CancellationToken cancellationToken)
		{
			return Task.CompletedTask;
		}
		
		public void SetReadOnly(bool value)
		{
		}

		/// <summary>
		/// Only indications created after this call get the new range number; existing ones keep
		/// the value they were built with.
		/// </summary>
		public void SetRangeNumber(int rangeNo)
		{
			_rangeNo = rangeNo;
		}
		
		public override async Task Initialize(CancellationToken cancellationToken)
		{
			await base.Initialize(cancellationToken).ConfigureAwait(false);
		}

		public async Task Initialize(StaticRepeatabilityDto dto,
			IIndicationObserver indicationObserver, CancellationToken cancellationToken)
		{
			if (dto == null)
			{
				throw new ArgumentNullException(nameof(dto));
			}

			// The unit is set before the indications are created, because each indication receives
			// this MassUnitOfMeasure property.
			MassUnitOfMeasure.Value = dto.DeviceInfo.MassUnitOfMeasure;

			CreateIndications(dto.Execution.Indications, indicationObserver);

			// Validation runs only once the indications exist, so their state is included before
			// base initialization.
			await ValidateDataAsync().ConfigureAwait(true);

			await Initialize(cancellationToken).ConfigureAwait(false);
		}

		public void RestartIndications(
			IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto> indications,
			IIndicationObserver indicationObserver,
			ValueChangeEvents raisedEvents = ValueChangeEvents.All)
		{
			if (indications == null)
			{
				throw new ArgumentNullException(nameof(indications));
			}

			// Clearing first detaches observers and releases the old view models to the factory
			// before replacements are built.
			ClearIndications();
						
			CreateIndications(indications, indicationObserver, raisedEvents);
		}

		public void CreateIndications(IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto> indications,
			IIndicationObserver indicationObserver, ValueChangeEvents raisedEvents = ValueChangeEvents.All)
		{
			// ToList materializes the projection, so each DTO produces exactly one view model,
			// which is both registered and stored.
			var indicationViewModels = new Collection<StaticRepeatabilityIndicationViewModel>(indications
				.Select(x => CreateIndication(x, indicationObserver)).ToList());

			// Registering each indication as notifiable lets this view model react to its changes.
			indicationViewModels.ForEach(x => AddNotifiables(x));

			// Callers can pass ValueChangeEvents.None to swap in the new collection without
			// raising change notifications.
			Indications.SetValue(new ObservableCollection<StaticRepeatabilityIndicationViewModel>(indicationViewModels),
				raisedEvents);
		}

		public StaticRepeatabilityIndicationViewModel CreateIndication(
			StaticRepeatabilityIndicationSummaryDto indicationDto, IIndicationObserver indicationObserver)
		{
			if (indicationDto == null)
			{
				throw new ArgumentNullException(nameof(indicationDto));
			}

			// The position number is formatted with the current culture to form the indication's
			// label.
			var indication = _indicationViewModelFactory.CreateForStaticRepeatability(indicationDto, _rangeNo,
				MassUnitOfMeasure, ChangeableString.Create(indicationDto.Value.Position.ToString(CultureInfo.CurrentCulture)),
				_translations);

			indication.AttachObserver(indicationObserver);

			return indication;
		}

		private Task InitializeIndications(IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto> indications,
			CancellationToken cancellationToken)
		{
			foreach (var indicationDto in indications)
			{
				var indication = _indicationViewModelFactory.CreateForStaticRepeatability(indicationDto,
					_rangeNo, MassUnitOfMeasure.Value, ChangeableString
						.Create(indicationDto.Indication.Value.Position.ToString(CultureInfo.CurrentCulture)), _translations);
				
				Indications.Value.Add(indication);

				AddValidables(indication);
				AddNotifiables(indication);
			}

			return Task.WhenAll(Indications.Value.Select(x => x.Initialize(cancellationToken)));
		}

		internal CSharpFunctionalExtensions.Result<Unit, IValidationState> SetData(
			IEnumerable<StaticRepeatabilityTestIndicationStateDto> statefullIndications, RangedNumeric tolerance, bool indicationsEnabled)
		{
			// Both values are set with ValueChangeEvents.None, so no change notifications fire
			// during a state refresh.
			IndicationsEnabled.SetValue(indicationsEnabled, ValueChangeEvents.None);
			// An empty tolerance clears MPE to null; otherwise its rounded value is shown.
			MPE.SetValue(tolerance.IsEmpty ? null : tolerance.RoundedValue, ValueChangeEvents.None);
			
			foreach (var indication in statefullIndications)
			{
				// Each incoming state is routed to the indication whose IndicationId equals the
				// state's Value.Id.
				Indications.Value.FirstOrDefault(c => c.IndicationId == indication.Value.Id).SetData(indication);
			}

			// The result is always a pure (no-issue) validation state.
			return ValidationStateBuilder.Pure();
		}

		public void ClearIndications()
		{
			// Each indication is detached from its observer, unregistered and released to the
			// factory that created it.
			foreach (var indication in Indications.Value)
			{
				indication.DetachObserver();
				
				RemoveNotifiables(indication);
				_indicationViewModelFactory.Release(indication);
			}
			
			// Setting the value to null makes IsValid return false until indications are created
			// again.
			Indications.Value = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// Indications still held are released to the factory only on managed disposal; the
				// _isDisposed flag prevents releasing them twice, while base disposal always runs.
				if (disposing && Indications.Value != null)
				{
					foreach (var indication in Indications.Value)
					{
						_indicationViewModelFactory.Release(indication);
					}
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
