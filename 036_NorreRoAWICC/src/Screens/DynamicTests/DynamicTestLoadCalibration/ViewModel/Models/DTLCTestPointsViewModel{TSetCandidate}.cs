/*
 * Generic test points model whose test load view model is typed by a LoadCandidate subclass; it
 * holds the test load and four readings, validates them against a pre-weight and maps them to and
 * from calibration DTOs and commands. The constructor wires the pre-weight validator, the
 * required-value rules and the validables, then validates with no pre-weight and forwards reading
 * changes as AfterChange. Its readings validate on every change, SetValues raises events for the
 * loaded test load, and ClearValues passes SuppressEvents to every input.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models
{
	/// <summary>
	/// TSetCandidate must be a LoadCandidate with a public parameterless constructor; here it only
	/// types TestLoadViewModel.
	/// </summary>
	public class DTLCTestPointsViewModel<TSetCandidate> : HubValidableModel, IDTLCTestPointsViewModel where TSetCandidate : LoadCandidate, new()
	{
		private bool _isDisposed;
		private decimal? _actualValue;
		private decimal? _preWeight;

		/// <summary>
		/// Logger and translations go to the base class; the null check runs before any wiring, so
		/// a missing test load view model fails at once.
		/// </summary>
		public DTLCTestPointsViewModel(ILogger logger, MassUnitOfMeasure massUnitOfMeasure, ITestLoadViewModel<TSetCandidate> testLoadViewModel, DTLCalibrationTranslations translation) : base(logger, translation)
		{
			if (testLoadViewModel == null)
				throw new ArgumentNullException(nameof(testLoadViewModel));

			MassUnitOfMeasure = massUnitOfMeasure;
			TestLoadViewModel = testLoadViewModel;
			// The lambda captures the field, so each validation sees the pre-weight from the
			// latest SetPreWeight call.
			TestLoadViewModel.AddValidator(new DTLCTestLoadValidator(() => _preWeight, translation));

			StaticReading1.NotNull(ChangeableString.Create(translation, x => x.ValueRequired));
			StaticReading2.NotNull(ChangeableString.Create(translation, x => x.ValueRequired));
			DynamicReading1.NotNull(ChangeableString.Create(translation, x => x.ValueRequired));
			DynamicReading2.NotNull(ChangeableString.Create(translation, x => x.ValueRequired));

			// All five inputs take part in this model's validation.
			AddValidables(TestLoadViewModel, StaticReading1, StaticReading2, DynamicReading1, DynamicReading2);

			// Called after the validator is added, so the first check already runs against a
			// missing pre-weight.
			SetPreWeight(null);

			// Only reading edits are forwarded as this model's AfterChange; test load edits are
			// not.
			StaticReading1.AfterChange += (sender, args) => RaiseAfterChange();
			StaticReading2.AfterChange += (sender, args) => RaiseAfterChange();
			DynamicReading1.AfterChange += (sender, args) => RaiseAfterChange();
			DynamicReading2.AfterChange += (sender, args) => RaiseAfterChange();
		}

		private void RaiseAfterChange()
		{
			AfterChange?.Invoke(this, AfterChangeEventArgs.EmptyAfterChange);
		}

		public MassUnitOfMeasure MassUnitOfMeasure { get; }

		public ITestLoadViewModel<TSetCandidate> TestLoadViewModel { get; }

		/// <summary>
		/// ValidateOnChange makes each reading re-check its required rule as soon as its value
		/// changes.
		/// </summary>
		public NumericViewModelProperty<decimal> StaticReading1 { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.ValidateOnChange);

		public NumericViewModelProperty<decimal> StaticReading2 { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.ValidateOnChange);

		public NumericViewModelProperty<decimal> DynamicReading1 { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.ValidateOnChange);

		public NumericViewModelProperty<decimal> DynamicReading2 { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.ValidateOnChange);

		public decimal? ActualValue
		{
			get => _actualValue;
			// The property name is passed to SetProperty explicitly; only SetValues assigns this
			// value.
			private set => SetProperty(ref _actualValue, value, nameof(ActualValue));
		}

		/// <summary>
		/// Overrides the base with nothing to load and returns a completed task.
		/// </summary>
		public override Task Initialize(CancellationToken cancellationToken)
		{
			return Task.CompletedTask;
		}

		public void SetPreWeight(decimal? preWeight)
		{
			// The field is set before Validate so the validator reads the new value; passing null
			// re-checks the test load with no pre-weight.
			_preWeight = preWeight;
			TestLoadViewModel.Validate();
		}

		/// <summary>
		/// A null calibration clears the test load, the actual value and the readings; readings
		/// that are null in the DTO are also cleared.
		/// </summary>
		public void SetValues(ArticleCalibrationDto calibration)
		{
			// The loaded test load raises change events, while readings that are missing in the
			// DTO are reset below with ValueChangeEvents.None.
			TestLoadViewModel.SetTestLoad(calibration?.TestLoad, ValueChangeEvents.RaiseEvents);

			ActualValue = calibration?.ActualValue?.RoundedValue;
			// The DTO readings are nullable, so .Value is read only after the null check.
			if (calibration?.StaticReading1 != null)
				StaticReading1.Populate(calibration.StaticReading1.Value.RoundedValue);
			else
				StaticReading1.SetValue(null, ValueChangeEvents.None);

			if (calibration?.StaticReading2 != null)
				StaticReading2.Populate(calibration.StaticReading2.Value.RoundedValue);
			else
				StaticReading2.SetValue(null, ValueChangeEvents.None);

			if (calibration?.DynamicReading1 != null)
				DynamicReading1.Populate(calibration.DynamicReading1.Value.RoundedValue);
			else
				DynamicReading1.SetValue(null, ValueChangeEvents.None);

			if (calibration?.DynamicReading2 != null)
				DynamicReading2.Populate(calibration.DynamicReading2.Value.RoundedValue);
			else
				DynamicReading2.SetValue(null, ValueChangeEvents.None);
		}

		public void FillCommand(ModifyArticleCalibrationCommand command)
		{
			// A null command throws before any field is written.
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			// Values are copied as they stand; nothing is validated here.
			command.TestLoad = TestLoadViewModel.TestLoad;
			command.StaticReading1 = StaticReading1;
			command.StaticReading2 = StaticReading2;
			command.DynamicReading1 = DynamicReading1;
			command.DynamicReading2 = DynamicReading2;
		}

		public void SetReadOnlyFlag(bool setFlag)
		{
			// Locks or unlocks all five inputs together.
			TestLoadViewModel.IsReadonly = setFlag;
			StaticReading1.IsReadonly = setFlag;
			StaticReading2.IsReadonly = setFlag;
			DynamicReading1.IsReadonly = setFlag;
			DynamicReading2.IsReadonly = setFlag;
		}

		public void ClearValues()
		{
			// SuppressEvents is passed to every input, including the test load, whereas SetValues
			// raises events for the test load.
			TestLoadViewModel.SetTestLoad(null, ValueChangeEvents.SuppressEvents);
			StaticReading1.SetValue(null, ValueChangeEvents.SuppressEvents);
			StaticReading2.SetValue(null, ValueChangeEvents.SuppressEvents);
			DynamicReading1.SetValue(null, ValueChangeEvents.SuppressEvents);
			DynamicReading2.SetValue(null, ValueChangeEvents.SuppressEvents);
		}

		/// <summary>
		/// Reports only the test load's validity, pre-weight check included, not the readings.
		/// </summary>
		public bool TestLoadValid => TestLoadViewModel.IsValid;

		public event EventHandler<AfterChangeEventArgs> AfterChange;

		/// <summary>
		/// Disposes the injected test load view model once; it must not be used after this model is
		/// disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					TestLoadViewModel.Dispose();
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
