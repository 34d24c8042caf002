/*
 * Backs the tare simulator step of the error-of-indication test and serves as the
 * ITareSimulatorData that TareSimulatorTest reads. Maximum tare defaults to the device's largest
 * capacity and is rounded to the verification interval of its range; the tare value used by the
 * test is half of it. PerformTestCommand runs the test, stores the outcome in TestResult and opens
 * a popup. The nested validator turns an out-of-range tare, a failed or missing result and an
 * invalid parent into messages. Readings, range, certificate and translations all come from the
 * parent view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using ISFS.WPF.Core;
using ISFS.WPF.Core.DataModels;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication
{
    public class TareSimulatorViewModel : BaseValidatingViewModel, ITareSimulatorData
    {
        private double? _maximumTare;
        private double _maximumTareIncrement;
        private double _maximumTareDecrement;
        private bool? _testResult;
        private readonly ErrorOfIndicationTestViewModel _parent;
        public event EventHandler MaximumTareChanged;

        public DelegateCommand PerformTestCommand { get; }

        public TareSimulatorTest TareSimulatorTest { get; }

        public bool? TestResult
        {
            get
            {
                return _testResult;
            }
            set
            {
                _testResult = value;
                RaisePropertyChanged(() => TestResult);
            }
        }

        /// <summary>
        /// _parent must be assigned first, because the MaximumTare setter reads the capacity, range
        /// and certificate through it.
        /// </summary>
        public TareSimulatorViewModel(ErrorOfIndicationTestViewModel parent)
        {
            _parent = parent;
            AddIsValidListener(parent);

            MaximumTare = MaxCapacity;
            TareSimulatorTest = new TareSimulatorTest(this);

            PerformTestCommand = new DelegateCommand(PerformTest, CanPerformTest);
        }
        private bool CanPerformTest(object obj)
        {
            return CanPerformTareSimulatorTest;
        }

        public bool CanPerformTareSimulatorTest
        {
            get
            {
                // TareValue is null only when MaximumTare is null, so the test needs a maximum
                // tare and a valid parent focus.
                return _parent.IsFocusValid && TareValue != null;
            }
        }

        void PerformTest(object obj)
        {
            TestResult = TareSimulatorTest.Perform();
            // TestResult.Value cannot throw here because the line above has just assigned a
            // non-null bool.
            _parent.ShowPopup(new TareSimulatorPopupViewModel(this, TestResult.Value, null));
        }

        public void MoveNext()
        {
            (_parent.BaseViewModel as ErrorOfIndicationViewModel)?.MoveNext(_parent.BaseViewModel);
        }

        public void ResetErrorOfIndicationTests()
        {
            (_parent.BaseViewModel as ErrorOfIndicationViewModel)?.ResetTests(true);
        }

        private IFLVCertificate CurrentCertificate=>_parent.CurrentCertificate;

        public double? TareValue
        {
            get
            {
                if (MaximumTare == null)
                {
                    return null;
                }
                // Half the maximum tare, rounded with RoundToProperNearest to the maximum tare
                // interval.
                return (MaximumTare.Value / 2).RoundToProperNearest(MaximumTareInterval);
            }
        }

        public string TareValueFormat => MaximumTareInterval.GetFormatString();

        public bool IsEditingEnabled => _parent.IsEditingEnabled;

        public double? MaximumTare
        {
            get
            {
                return _maximumTare;
            }
            set
            {
                // Negative values are dropped silently, with no rounding, notification or event;
                // null is accepted and clears the value.
                if (value != null && value < MaximumTareMin) return;
                // The raw value is stored before rounding, because MaximumTareInterval and, for
                // multi-interval devices, CurrentRange read MaximumTare to pick the interval of
                // the range containing the new value.
                _maximumTare = value;
                _maximumTare = _maximumTare?.RoundToNearest(MaximumTareInterval);
                // The derived properties depend on the new value, so notifications and
                // MaximumTareChanged are raised only after rounding and the step recalculation.
                CalculateMaximumTareIncrementAndDecrement();
                RaisePropertyChanged(() => MaximumTare);
                RaisePropertyChanged(() => MaximumTareInterval);
                RaisePropertyChanged(() => TareValue);
                RaisePropertyChanged(() => TareValueFormat);
                RefreshMessages();
                MaximumTareChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public TranslationDictionary Translations => _parent.Translations;

        /// <summary>
        /// Multi-interval devices use the largest capacity of the whole device; otherwise the
        /// parent's current range capacity is used.
        /// </summary>
        private double MaxCapacity => IsMultiInterval ? CurrentCertificate.Device.GetBiggestFromMaxCapacity() : _parent.CurrentRange.MaxCapacity.ActualValue;

        private bool IsMultiInterval => _parent.IsMultiInterval;

        public double MaximumTareMax => MaxCapacity;

        public double MaximumTareMin => 0;

        public double MaximumTareIncrement
        {
            get
            {
                return _maximumTareIncrement;
            }
            set
            {
                _maximumTareIncrement = value;
                RaisePropertyChanged(() => MaximumTareIncrement);
            }
        }

        public double MaximumTareDecrement
        {
            get
            {
                return _maximumTareDecrement;
            }
            set
            {
                _maximumTareDecrement = value;
                RaisePropertyChanged(() => MaximumTareDecrement);
            }
        }

        public double MaximumTareInterval
        {
            get
            {
                // When MaximumTare is null on a multi-interval device, 1 is returned, since
                // CurrentRange would otherwise call MaximumTare.Value on null and throw.
                return MaximumTare == null && IsMultiInterval ? 1 : (double)CurrentRange.Verification;
            }
        }

        public Range CurrentRange
        {
            get
            {
                // For multi-interval devices the range is looked up by the maximum tare load, so
                // callers must ensure MaximumTare has a value.
                return IsMultiInterval ? CurrentCertificate.Device.GetRangeByLoad(MaximumTare.Value) : _parent.CurrentRange;
            }
        }

        /// <summary>
        /// Step sizes for raising or lowering the maximum tare come from the ranges found half a
        /// verification interval above and below it, e.g. tare 3000 with interval 1 probes 3000.5
        /// and 2999.5.
        /// </summary>
        public void CalculateMaximumTareIncrementAndDecrement()
        {
            if (!MaximumTare.HasValue)
                return;
            var l = (double)CurrentRange.Verification/2;
            var nextRange = CurrentCertificate.Device.GetRange(MaximumTare.Value + l, 0, true);
            var prevRange = CurrentCertificate.Device.GetRange(MaximumTare.Value - l, 0, true);
            // Falls back to a step of 1 when no range is found on that side.
            MaximumTareDecrement = prevRange?.Verification.ActualValue ?? 1;
            MaximumTareIncrement = nextRange?.Verification.ActualValue ?? 1;

        }

        internal void ResetValues()
        {
            // Restores the default tare through the setter, so rounding and notifications run as
            // well, and clears any earlier test outcome.
            MaximumTare = MaxCapacity;
            TestResult = null;
        }

        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        

        public string Unit
        {
            get
            {
                return CurrentCertificate.Device.UnitOfMeasure;
            }
        }

        public IEnumerable<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> IncreasingReadings => _parent.IncreasingReadings;

        public IEnumerable<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> DecreasingReadings => _parent.DecreasingReadings;

        /// <summary>
        /// Both bounds are inclusive and also accept values AlmostEqual to them, so a rounded tare
        /// at the capacity still passes.
        /// </summary>
        public bool InRange(double maximumTare) => (maximumTare.AlmostEqual(MaximumTareMin) || maximumTare > MaximumTareMin) &&
                                                   (maximumTare.AlmostEqual(MaximumTareMax) ||
                                                    maximumTare < MaximumTareMax);


        public class TareSimulatorValidator : BaseValidator<TareSimulatorViewModel>
        {
            public TareSimulatorValidator()
            {
                RuleFor(x => x.MaximumTare)
                    .NotEmpty().WithMessage("MaximumTareIsRequired");
                // Runs only when a value is present, so a null tare produces just the required
                // message.
                RuleFor(x => x.MaximumTare)
                    .Must((vm,x) => vm.InRange(x.Value)).When(x=>x.MaximumTare.HasValue).WithMessage("MaximumTareOutOfRange");
                // A test result is demanded to be true only while the parent is not marked failed.
                RuleFor(x => x.TestResult).Must((vm, x) => x.GetValueOrDefault()).When(x => !x._parent.IsFailed).WithMessage("PerformingTestResultRequired");
                // The rule is keyed on the parent's IsFocusValid but checks
                // CanPerformTareSimulatorTest, which also requires a tare value.
                RuleFor(x => x._parent.IsFocusValid).Must((vm, x) => vm.CanPerformTareSimulatorTest).WithMessage("AllFieldsRequireVerificationBeforeTareSimulatorTest");
            }
        }
    }
}
