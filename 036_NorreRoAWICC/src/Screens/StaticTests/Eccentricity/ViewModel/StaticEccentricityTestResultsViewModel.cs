/*
 * Holds the figures shown for a finished static eccentricity test: maximum deviation, range of
 * error from load, MPE, the pass/fail results for the test and for its range, and a translated
 * pass/fail label. Initialize with a dto copies dto.Results into the properties through SetData,
 * takes the mass unit from dto.DeviceInfo, then runs the base initialization. SetData can also be
 * called on its own to refresh the values, and every call rebuilds the label from Result. Save
 * completes at once with true.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel
{
	public class StaticEccentricityTestResultsViewModel : HubValidableModel, IScreenElement
	{
		private bool _isDisposed;
		private readonly IRequestCourier _mediator;
		private readonly IWorkflowStateHook _workflowStateHook;
		/// <summary>
		/// Kept after construction because SetTestResultLabel reads the Pass and Fail texts from it
		/// each time the data is set.
		/// </summary>
		private StaticEccentricityTranslations _translations;

		public ViewModelPropertyEx<decimal?> MPE { get; }

		public NumericViewModelPropertyEx<decimal> MaximumDeviation { get; }

		public NumericViewModelPropertyEx<decimal> RangeOfErrorFromLoad { get; }

		public string UnitOfMeasure { get; private set; }

		public ViewModelPropertyEx<TestResult> Result { get; }

		public ViewModelPropertyEx<TestResult> RangeResult { get; }

		/// <summary>
		/// Unlike the other properties, the label takes no name or translations here; its value is
		/// always assigned by SetTestResultLabel.
		/// </summary>
		public ViewModelProperty<IChangeableString> TestResultLabel { get; } = new ViewModelProperty<IChangeableString>(ViewModelPropertyOptions.NotifyOnModelChange);

		public StaticEccentricityTestResultsViewModel(
			Castle.Core.Logging.ILogger logger,
			IRequestCourier mediator,
			StaticEccentricityTranslations translations,
			IWorkflowStateHook workflowStateHook)
			: base(logger, translations)
		{
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
			_workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
			_translations = translations ?? throw new ArgumentNullException(nameof(translations));

			// Each property is named with nameof so its name matches the public member, and uses
			// the same translations passed to the base.
			MPE = new ViewModelPropertyEx<decimal?>(nameof(MPE), translations, ViewModelPropertyOptions.NotifyOnModelChange);
			MaximumDeviation = new NumericViewModelPropertyEx<decimal>(nameof(MaximumDeviation), translations, ViewModelPropertyOptions.NotifyOnModelChange);
			RangeOfErrorFromLoad = new NumericViewModelPropertyEx<decimal>(nameof(RangeOfErrorFromLoad), translations, ViewModelPropertyOptions.NotifyOnModelChange);
			Result = new ViewModelPropertyEx<TestResult>(nameof(Result), translations, ViewModelPropertyOptions.NotifyOnModelChange);
			RangeResult = new ViewModelPropertyEx<TestResult>(nameof(RangeResult), translations, ViewModelPropertyOptions.NotifyOnModelChange);
		}

		public override async Task Initialize(CancellationToken cancellationToken)
		{
			await base.Initialize(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// The values are set first, then the unit, then the base initialization; a null
		/// dto.Results makes SetData throw before the unit is assigned.
		/// </summary>
		public async Task Initialize(StaticEccentricityDto dto, CancellationToken cancellationToken)
		{
			if (dto is null)
				throw new ArgumentNullException(nameof(dto));

			SetData(dto.Results);
			UnitOfMeasure = dto.DeviceInfo.MassUnitOfMeasure;
			await Initialize(cancellationToken).ConfigureAwait(false);
		}

		public void SetData(StaticEccentricityTestResultsDto dto)
		{
			if (dto is null)
				throw new ArgumentNullException(nameof(dto));

			MaximumDeviation.Value = dto.MaximumDeviation;
			RangeOfErrorFromLoad.Value = dto.RangeOfErrorFromLoad;
			Result.Value = dto.Result;
			RangeResult.Value = dto.RangeResult;
			// MPE is filled from the maintenance MPE and stays nullable, so a missing value is
			// shown as empty rather than zero.
			MPE.Value = dto.MpeMaintenance;

			// Must come after Result is assigned, because the label is derived from Result.Value.
			SetTestResultLabel();
		}

		public Task<bool> Save(CancellationToken cancellationToken)
		{
			return Task.FromResult(true);
		}

		private void SetTestResultLabel()
		{
			// Any value other than TestResult.Pass gets the Fail text, so the label never stays
			// empty once data is set.
			TestResultLabel.Value = Result.Value == TestResult.Pass ? _translations.GetChangeable(_translations.Pass) : _translations.GetChangeable(_translations.Fail);
		}

		/// <summary>
		/// Only records the disposed flag; the base Dispose still runs on every call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
