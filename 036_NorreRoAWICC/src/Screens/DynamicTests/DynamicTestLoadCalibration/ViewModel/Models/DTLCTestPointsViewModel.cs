/*
 * Holds the test load and four calibration readings, two static and two dynamic, for one article
 * calibration; it validates them and copies them to and from DTOs and commands. The constructor
 * attaches a pre-weight check to the test load, makes every reading required and registers all
 * five inputs as validables of this model. SetValues loads a calibration DTO, FillCommand writes
 * the current inputs into a ModifyArticleCalibrationCommand, and SetPreWeight re-runs the test
 * load validation whenever the pre-weight changes. Changes to any reading are forwarded as this
 * model's AfterChange event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Extensions;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models
{
    public class DTLCTestPointsViewModel : HubValidableModel, IDTLCTestPointsViewModel
    {
        private bool _isDisposed;

        private decimal? _actualValue;

        private decimal? _preWeight;

        public MassUnitOfMeasure MassUnitOfMeasure { get; }
        public ITestLoadViewModel TestLoadViewModel { get; }
        public NumericViewModelProperty<decimal> StaticReading1 { get; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> StaticReading2 { get; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> DynamicReading1 { get; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> DynamicReading2 { get; } = new NumericViewModelProperty<decimal>();

        public DTLCTestPointsViewModel(MassUnitOfMeasure massUnitOfMeasure, ITestLoadViewModel testLoadViewModel, DTLCalibrationTranslations translation)
        {
            MassUnitOfMeasure = massUnitOfMeasure;
            TestLoadViewModel = testLoadViewModel ?? throw new ArgumentNullException(nameof(testLoadViewModel));
            // The validator reads _preWeight through a lambda, so it sees the latest value from
            // SetPreWeight rather than the value at construction.
            TestLoadViewModel.AddValidator(new DTLCTestLoadValidator(() => _preWeight, translation));

            // Each reading reports the translated ValueRequired message while it is empty.
            StaticReading1
                .NotNull(ChangeableString.Create(translation, x => x.ValueRequired));
            StaticReading2
                .NotNull(ChangeableString.Create(translation, x => x.ValueRequired));
            DynamicReading1
                .NotNull(ChangeableString.Create(translation, x => x.ValueRequired));
            DynamicReading2
                .NotNull(ChangeableString.Create(translation, x => x.ValueRequired));

            // Registering the inputs makes them part of this model's overall validation.
            AddValidables(
                TestLoadViewModel,
                StaticReading1,
                StaticReading2,
                DynamicReading1,
                DynamicReading2);

            // Runs after the validator is attached, so the test load is validated once with no
            // pre-weight before any user input.
            SetPreWeight(null);
            // Only the readings are forwarded; edits to the test load do not raise this model's
            // AfterChange.
            StaticReading1.AfterChange += (sender, args) => RaiseAfterChange();
            StaticReading2.AfterChange += (sender, args) => RaiseAfterChange();
            DynamicReading1.AfterChange += (sender, args) => RaiseAfterChange();
            DynamicReading2.AfterChange += (sender, args) => RaiseAfterChange();
        }

        private void RaiseAfterChange()
        {
            AfterChange?.Invoke(this, AfterChangeEventArgs.EmptyAfterChange);
        }

        public event EventHandler<AfterChangeEventArgs> AfterChange;

        /// <summary>
        /// Read-only to callers; only SetValues changes it, taking the DTO's rounded actual value.
        /// </summary>
        public decimal? ActualValue
        {
            get => _actualValue;
            private set => Set(ref _actualValue, value);
        }

        /// <summary>
        /// Nothing has to be loaded asynchronously, so a completed task is returned.
        /// </summary>
        public Task Initialize(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void SetPreWeight(decimal? preWeight)
        {
            // Stored before validating so the validator's lambda sees the new value.
            _preWeight = preWeight;
            TestLoadViewModel.Validate();
        }

        public void SetValues(ArticleCalibrationDto calibration)
        {
            // Each ?. guards one level, so a null calibration or a null reading yields null and
            // empties that input; a DTO with only StaticReading1 set fills just that reading.
            TestLoadViewModel.SetTestLoad(calibration?.TestLoad, ValueChangeEvents.None);
            ActualValue = calibration?.ActualValue?.RoundedValue;
            StaticReading1.Populate(calibration?.StaticReading1?.RoundedValue, ValueChangeEvents.None);
            StaticReading2.Populate(calibration?.StaticReading2?.RoundedValue, ValueChangeEvents.None);
            DynamicReading1.Populate(calibration?.DynamicReading1?.RoundedValue, ValueChangeEvents.None);
            DynamicReading2.Populate(calibration?.DynamicReading2?.RoundedValue, ValueChangeEvents.None);
        }

        public void FillCommand(ModifyArticleCalibrationCommand command)
        {
            // Checked before any assignment, so a null command leaves nothing partly filled.
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Current input values are copied as they are; no validation runs here.
            command.TestLoad = TestLoadViewModel.TestLoad;
            command.StaticReading1 = StaticReading1;
            command.StaticReading2 = StaticReading2;
            command.DynamicReading1 = DynamicReading1;
            command.DynamicReading2 = DynamicReading2;
        }

        /// <summary>
        /// One flag locks or unlocks all five inputs together.
        /// </summary>
        public void SetReadOnlyFlag(bool setFlag)
        {
            TestLoadViewModel.IsReadonly = setFlag;
            StaticReading1.IsReadonly = setFlag;
            StaticReading2.IsReadonly = setFlag;
            DynamicReading1.IsReadonly = setFlag;
            DynamicReading2.IsReadonly = setFlag;
        }

        /// <summary>
        /// Passes no ValueChangeEvents argument, unlike SetValues, so each input's default change
        /// handling applies.
        /// </summary>
        public void ClearValues()
        {
            TestLoadViewModel.SetTestLoad(null);
            StaticReading1.SetValue(null);
            StaticReading2.SetValue(null);
            DynamicReading1.SetValue(null);
            DynamicReading2.SetValue(null);
        }

        /// <summary>
        /// Reflects only the test load, pre-weight check included, not the readings.
        /// </summary>
        public bool TestLoadValid => TestLoadViewModel.IsValid;

        /// <summary>
        /// The model disposes the test load view model it was given, once; it must not be used
        /// after this model is disposed.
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
