/*
 * Backs an editing screen for a single stage with three mandatory fields: AdjustmentMade, External
 * and WeightNote. Their values are loaded through the request courier, sent back with a set
 * command after each edit, and enabled or disabled by the state manager's evaluation. SetStage
 * must run before Initialize, because the stage keys the prepare command, the query and each DTO
 * built from the fields. Command and query results, and change notifications for the same stage,
 * all reach the fields through RegisterValidatedValues, so IsValid after Save reflects them.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master;
using NorreRo.Common.Application;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.PrepareSensitivityAdjusting;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetSensitivityAdjustment;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetSensitivityAdjustment;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using ModelProperty = PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.Conditions.ViewModel
{
	public class SensitivityAdjustingViewModel: HubValidableModel, IScreenElement, IStaged<string>
	{
		private readonly IRequestCourier _mediator;
		private readonly IApplicationEventSubscriptionManager _eventSubscriptionManager;
		/// <summary>
		/// Evaluates the current DTO to decide which fields are editable; see EvaluateState.
		/// </summary>
		private readonly IStateManager<SensitivityAdjustingDto> _stateManager;

		public ViewModelPropertyEx<bool> AdjustmentMade { get; }
		public ViewModelPropertyEx<bool> External { get; }
		public ViewModelPropertyEx<string> WeightNote { get; }

		public IChangeableString AdjustmentMadeLabel { get; private set; }

		private readonly MasterTranslations _masterTranslations;
		private readonly SensitivityAdjustmentTranslations _translations;

		private bool _disposed;

		/// <summary>
		/// Null until SetStage is called; Initialize then replaces it with the stage carried by the
		/// query result.
		/// </summary>
		public string Stage { get; private set; }

		public SensitivityAdjustingViewModel(
			ILogger logger,
			IRequestCourier mediator,
			IApplicationEventSubscriptionManager eventSubscriptionManager,
			IStateManager<SensitivityAdjustingDto> stateManager,
			MasterTranslations masterTranslations,
			SensitivityAdjustmentTranslations translations,
			SensitivityAdjustmentValidationTranslations validationsTranslations)
			: base(logger, translations)
		{
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
			_eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
			_stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
			_masterTranslations = masterTranslations ?? throw new ArgumentNullException(nameof(masterTranslations));
			_translations = translations ?? throw new ArgumentNullException(nameof(translations));

			AdjustmentMade = new ViewModelPropertyEx<bool>(nameof(AdjustmentMade), validationsTranslations, ModelProperty.ViewModelPropertyOptions.Mandatory);
			External = new ViewModelPropertyEx<bool>(nameof(External), validationsTranslations, ModelProperty.ViewModelPropertyOptions.Mandatory);
			WeightNote = new ViewModelPropertyEx<string>(nameof(WeightNote), validationsTranslations, ModelProperty.ViewModelPropertyOptions.Mandatory);

			// Notifications for other stages are filtered out in
			// SensitivityAdjustmentChangedHandler.
			_eventSubscriptionManager.Subscribe<NotifySensitivityAdjustingChanged>(this, (ev, token) => SensitivityAdjustmentChangedHandler(ev));

			AddValidables(AdjustmentMade, External, WeightNote);
		}

		public override async Task Initialize(CancellationToken cancellationToken)
		{
			// If the prepare command fails, only its error is registered and nothing is queried.
			// Otherwise the query result, valid or not, is registered into the fields. Only a
			// successful DTO sets the label, replaces Stage and evaluates editability.
			await _mediator.Send(new PrepareSensitivityAdjustingCommand(Stage), cancellationToken)
				.TapError(RegisterNotifiedResult)
				.Bind(_ => _mediator.Send(new GetSensitivityAdjustmentQuery(Stage), cancellationToken)
					.Finally(RegisterValidatedValues)
					.Tap(dto => { AdjustmentMadeLabel = ChangeableString.Create(string.Format(CultureInfo.CurrentCulture, _translations.AdjustmentMade, _masterTranslations.GetByKey(dto.Stage))); })
					.Tap(dto => { Stage = dto.Stage; })
					.Tap(() => EvaluateState(cancellationToken)))
				.ConfigureAwait(true);

			// The handlers are attached only after loading, even when loading failed, so the load
			// itself does not go through UpdateSensitivityAdjustment. After this, each edit of any
			// field sends the whole DTO.
			AdjustmentMade.AfterChange += UpdateSensitivityAdjustmentHandler;
			External.AfterChange += UpdateSensitivityAdjustmentHandler;
			WeightNote.AfterChange += UpdateSensitivityAdjustmentHandler;
		}

		/// <summary>
		/// This is an async void event handler, and it passes an empty token, so an update
		/// triggered by an edit cannot be cancelled.
		/// </summary>
		private async void UpdateSensitivityAdjustmentHandler(object sender, AfterChangeEventArgs e)
		{
			await UpdateSensitivityAdjustment(default).ConfigureAwait(true);
		}

		private async Task UpdateSensitivityAdjustment(CancellationToken cancellationToken)
		{
			// Validation and editability are refreshed whether the command succeeds or fails, so
			// command errors reach the fields and the enabled flags follow the values just sent.
			await SendSetSensitivityAdjustment(cancellationToken)
				.Finally(RegisterValidatedValues)
				.Finally(async _ => await EvaluateState(cancellationToken)).ConfigureAwait(true);
		}

		private Task<Result<Unit, IValidationState>> SendSetSensitivityAdjustment(CancellationToken cancellationToken)
		{
			return _mediator.Send(new SetSensitivityAdjustmentCommand(GetSensitivityAdjustingDto()), cancellationToken);
		}

		/// <summary>
		/// Throws ArgumentNullException while Stage is unset, which makes SetStage a precondition
		/// for EvaluateState and for every save.
		/// </summary>
		internal SensitivityAdjustingDto GetSensitivityAdjustingDto()
		{
			return new SensitivityAdjustingDto
			{
				Stage = Stage ?? throw new ArgumentNullException(nameof(Stage)),
				AdjustmentMade = AdjustmentMade ?? throw new ArgumentNullException(nameof(AdjustmentMade)),
				External = External.Value,
				WeightNote = WeightNote.Value
			};
		}

		private async Task EvaluateState(CancellationToken cancellationToken)
		{
			var state = (await _stateManager.EvaluateObjectState(GetSensitivityAdjustingDto(), cancellationToken).ConfigureAwait(true)).CurrentState;

			// For example, AdjustingEnabled false disables all three fields regardless of
			// ExternalEnabled. AdjustingEnabled true with ExternalEnabled false leaves only
			// AdjustmentMade editable.
			if (!state.AdjustingEnabled)
			{
				AdjustmentMade.IsEnabled = false;
				External.IsEnabled = false;
				WeightNote.IsEnabled = false;

				return;
			}

			AdjustmentMade.IsEnabled = true;
			External.IsEnabled = state.ExternalEnabled;
			WeightNote.IsEnabled = state.ExternalEnabled;
		}

		/// <summary>
		/// Handles query results and change notifications: each field takes its value from the DTO
		/// through its selector, and its validation state from the result. The result is returned
		/// unchanged so it can be used inside a Finally chain.
		/// </summary>
		private Result<SensitivityAdjustingDto, IValidationState> RegisterValidatedValues(Result<SensitivityAdjustingDto, IValidationState> result)
		{
			AdjustmentMade.RegisterValidatedResult(result, adj => adj.AdjustmentMade);
			External.RegisterValidatedResult(result, adj => adj.External);
			WeightNote.RegisterValidatedResult(result, adj => adj.WeightNote);

			return result;
		}

		/// <summary>
		/// Handles commands that carry no DTO: only validation state is registered, and the field
		/// values are left as they are.
		/// </summary>
		private Result<Unit, IValidationState> RegisterValidatedValues(Result<Unit, IValidationState> result)
		{
			AdjustmentMade.RegisterValidatedResult(result);
			External.RegisterValidatedResult(result);
			WeightNote.RegisterValidatedResult(result);

			return result;
		}

		private Task SensitivityAdjustmentChangedHandler(NotifySensitivityAdjustingChanged ev)
		{
			// Only notifications whose adjustment belongs to this screen's stage are applied.
			if (ev?.Adjustment?.Stage == Stage)
			{
				RegisterValidatedValues(ev.Adjustment);
			}

			return Task.CompletedTask;
		}

		public void SetStage(string stage)
		{
			Stage = stage ?? throw new ArgumentNullException(nameof(stage));
		}

		/// <summary>
		/// Sends the current values through the same path as an edit, then reports validity once
		/// the returned validation has been registered.
		/// </summary>
		public async Task<bool> Save(CancellationToken cancellationToken)
		{
			await UpdateSensitivityAdjustment(cancellationToken).ConfigureAwait(true);

			return IsValid;
		}

		protected override void Dispose(bool disposing)
		{
			// Subscriptions and handlers are removed only once, while base.Dispose still runs on
			// every call.
			if (!_disposed)
			{
				if (disposing)
				{
					RemoveValidables(AdjustmentMade, External, WeightNote);
					// After this, notifications no longer reach a disposed view model.
					_eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

					AdjustmentMade.AfterChange -= UpdateSensitivityAdjustmentHandler;
					External.AfterChange -= UpdateSensitivityAdjustmentHandler;
					WeightNote.AfterChange -= UpdateSensitivityAdjustmentHandler;
				}

				_disposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
