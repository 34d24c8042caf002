/*
 * A view model for an ambient temperature entry: degrees plus a unit chosen from a loaded list,
 * kept in step with the application layer through mediator requests. Initialize loads the units,
 * then the current temperature, and falls back to an uncaptured temperature when none exists. Only
 * after that does it subscribe to edits. Each edit or confirm sends a set command, writes the
 * returned temperature and messages back into both properties, and then runs the local validator.
 * Save sends a capture command and reports whether it succeeded.
 */
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using NorreRo.Common.Application;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.CaptureTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.UseFinalTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.UseUncapturedTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetTemperatureUnits;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorreRo.AWICC.Screens.Conditions.ViewModel
{
	public class TemperatureViewModel : HubValidableModel, IScreenElement, IValidable, IChangeableElement, IInitializable, IDisposable
	{
		#region Private fields
		/// <summary>
		/// Every query and command for the temperature goes through this courier.
		/// </summary>
		private readonly IRequestCourier _mediator;
		/// <summary>
		/// Runs the local checks after each set command, and its result is added to Degrees.
		/// </summary>
		private readonly IDataValidator<TemperatureDto> _validator;

		private bool _disposed;

		private ICommand _confirmCommand;
		#endregion Private fields

		#region ViewModelProperties
		public ViewModelPropertyEx<decimal> Degrees { get; }
		public ViewModelPropertyEx<string> UnitOfMeasure { get; }

		public ObservableCollection<string> TemperatureUnits { get; }
		#endregion ViewModelProperties

		#region Commands
		/// <summary>
		/// The command is created on first access and the same instance is reused after that.
		/// </summary>
		public ICommand ConfirmCommand => _confirmCommand ?? (_confirmCommand = new RelayCommand(ConfirmTemperature));
		#endregion Commands

		public TemperatureViewModel(ILogger logger, IRequestCourier mediator, IDataValidator<TemperatureDto> validator, TemperatureValidationTranslations validationsTranslations) 
			: base(logger, validationsTranslations)
		{
			TemperatureUnits = new ObservableCollection<string>();
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
			_validator = validator ?? throw new ArgumentNullException(nameof(validator));
			
			Degrees = new ViewModelPropertyEx<decimal>(nameof(Degrees), validationsTranslations, ViewModelPropertyOptions.OnlyErrorsAsFirstValidation);
			UnitOfMeasure = new ViewModelPropertyEx<string>(nameof(UnitOfMeasure), validationsTranslations, ViewModelPropertyOptions.OnlyErrorsAsFirstValidation);
			
			// Both properties take part in validation, but only Degrees collects notifications, so
			// non-error messages are shown there.
			AddValidables(Degrees, UnitOfMeasure);
			AddNotifiables(Degrees);
		}
		
		/// <summary>
		/// Units are loaded first so the unit list is filled before the current temperature's unit
		/// is registered.
		/// </summary>
		public override async Task Initialize(CancellationToken cancellationToken)
		{
			await InitializeTemperatureUnits(cancellationToken).ConfigureAwait(true);
			await InitializeTemperature(cancellationToken).ConfigureAwait(true);
		}

		private async Task InitializeTemperatureUnits(CancellationToken cancellationToken)
		{
			Result<TemperatureUnitsDto, IValidationState> temperatureUnits = await _mediator
				.Send(new GetTemperatureUnitsQuery(), cancellationToken)
				.ConfigureAwait(true);

			foreach (string temperatureUnit in temperatureUnits.Value.TemperatureUnits)
			{
				TemperatureUnits.Add(temperatureUnit);
			}
		}

		private async Task InitializeTemperature(CancellationToken cancellationToken)
		{
			// When the current temperature has no DTO, the uncaptured-temperature command is sent,
			// and its result is registered instead.
			await _mediator
				.Send(new GetCurrentTemperatureQuery(), cancellationToken)
				.BindIf(r => r.Dto.HasNoValue, _ => _mediator.Send(new UseUncapturedTemperatureCommand(), cancellationToken))
				.Finally(RegisterTemperatureResult)
			.ConfigureAwait(true);

			// Handlers are attached only after the initial result is registered, so loading the
			// starting values cannot send a set command.
			Degrees.AfterChange += UpdateTemperatureHandler;
			UnitOfMeasure.AfterChange += UpdateTemperatureHandler;
		}

		/// <summary>
		/// Sends the values the properties hold now, then registers what comes back in the same way
		/// as the other results.
		/// </summary>
		internal Task InitializeFinalTemperature(CancellationToken cancellationToken)
		{
			return _mediator
				.Send(new UseFinalTemperatureCommand(CreateTemperatureDto()), cancellationToken)
				.Finally(RegisterTemperatureResult);
		}

		#region Event handlers and Commands
		/// <summary>
		/// Runs from a property change as fire-and-forget, with no cancellation.
		/// </summary>
		private async void UpdateTemperatureHandler(object sender, AfterChangeEventArgs e)
		{
			await UpdateTemperatureValue(CancellationToken.None).ConfigureAwait(true);
		}

		private async void ConfirmTemperature()
		{
			await UpdateTemperatureValue(CancellationToken.None).ConfigureAwait(true);
		}
		#endregion Event handlers and Commands

		/// <summary>
		/// The order is fixed: set, then register the returned temperature and messages, then
		/// validate locally. The returned bool comes from the validator step, so it tells whether
		/// local validation passed, not whether the set command succeeded.
		/// </summary>
		private Task<bool> UpdateTemperatureValue(CancellationToken cancellationToken)
		{
			return SendSetTemperature(cancellationToken)
				.Finally(RegisterTemperatureResult)
				.Finally(_ => ValidateTemperature(cancellationToken));
		}

		private Task<Result<CurrentTemperatureResult, IValidationState>> SendSetTemperature(CancellationToken cancellationToken)
		{
			return _mediator.Send(new SetTemperatureCommand(CreateTemperatureDto()), cancellationToken);
		}

		/// <summary>
		/// Capturing does not register the response. It only reports whether the command succeeded.
		/// </summary>
		public Task<bool> Save(CancellationToken cancellationToken)
		{
			return _mediator
				.Send(new CaptureTemperatureCommand(CreateTemperatureDto()), cancellationToken)
				.Finally(r => r.IsSuccess);
		}

		private Task<bool> ValidateTemperature(CancellationToken cancellationToken)
		{
			return _validator
				.ValidateAsync(CreateTemperatureDto(), cancellationToken)
				.Finally(Degrees.AppendValidatedResult);
		}

		/// <summary>
		/// Takes the Messages of the result only when the result is a success. Error-severity
		/// messages are added to Degrees' validation state. All other severities become
		/// notifications. For example, one error and one warning yield one validation error and one
		/// notification.
		/// </summary>
		private Result<CurrentTemperatureResult, IValidationState> RegisterTemperatureResult(Result<CurrentTemperatureResult, IValidationState> result)
		{
			result
				.Map(x => x.Dto)
				.Finally(c =>
				{
					// A missing temperature resolves to 0 degrees and a null unit.
					Degrees.RegisterValidatedResult(c, temperature => temperature.GetValueOrDefault()?.Degrees ?? decimal.Zero);
					UnitOfMeasure.RegisterValidatedResult(c, temperature => temperature.GetValueOrDefault()?.UnitOfMeasure);
				});

			result
				.Map(x => x.Messages)
				.Tap(messages =>
				{
					Degrees.AppendValidatedResult(ValidationStateBuilder.Zero().AppendErrors(messages.Where(x => x.Severity == ErrorSeverity.Error)));
					Degrees.RegisterNotifiedResult(ValidationStateBuilder.Zero().AppendErrors(messages.Where((x => x.Severity != ErrorSeverity.Error))));
				});

			return result;
		}

		/// <summary>
		/// A new DTO is built on each call, so every command and validation works from the property
		/// values at that moment.
		/// </summary>
		internal TemperatureDto CreateTemperatureDto()
		{
			return new TemperatureDto
			{
				Degrees = Degrees,
				UnitOfMeasure = UnitOfMeasure,
			};
		}

		/// <summary>
		/// Cleanup runs only once. It unregisters the properties and unhooks the change handlers so
		/// further edits send no commands. The base class is disposed on every call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					RemoveValidables(Degrees, UnitOfMeasure);
					RemoveNotifiables(Degrees);

					Degrees.AfterChange -= UpdateTemperatureHandler;
					UnitOfMeasure.AfterChange -= UpdateTemperatureHandler;
				}

				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
