/*
 * A view model for one substitution point of an error-of-indication test. It holds an optional
 * applied weight and accepts it only within a load range taken from the certificate's device.
 * Readability and verification come from the test's current range on multi-range instruments, or
 * else from the device range containing the weight. Each accepted weight change re-raises its
 * properties, asks the parent test to recompute its result, then raises WeightAppliedChanged. It
 * owns a repeatability test, reports that test's messages as its children, and turns its state
 * into a SubstitutionPoint model.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication.Substitution
{
    public class SubstitutionPointViewModel : BaseValidatingViewModel
    {
        /// <summary>
        /// Repeatability readings are needed only when the parent test has exactly this many
        /// substitution points.
        /// </summary>
        private const int RequiredNumberOfSubstitutionPointsForRepeatabilityTests = 2;
        private double? _weightApplied;

        public event EventHandler WeightAppliedChanged;

        public SubstitutionPointViewModel(ErrorOfIndicationTestViewModel testViewModel, int position)
        {
            TestViewModel = testViewModel ?? throw new ArgumentNullException(nameof(testViewModel));
            Position = position;
            // Makes the parent test a listener for this item's validity changes; Dispose removes
            // it again.
            this.AddIsValidListener(testViewModel);

            // Built after TestViewModel is assigned because it takes the base view model and the
            // test position from it.
            RepeatabilityTest = new SubstitutionRepeatabilityTestViewModel(TestViewModel.BaseViewModel, this, TestViewModel.Position);
        }

        public ErrorOfIndicationTestViewModel TestViewModel { get; }
        public int Position { get; }

        /// <summary>
        /// True only for non-comparison inspections with exactly two substitution points; a
        /// comparison inspection never needs repeatability readings, whatever the point count.
        /// </summary>
        public bool NeedsRepeatabilityTest => !(CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Comparison) && (TestViewModel.NumberOfSubstitutionPoints == RequiredNumberOfSubstitutionPointsForRepeatabilityTests);
        public SubstitutionRepeatabilityTestViewModel RepeatabilityTest { get; }

        #region Setup Methods
        /// <summary>
        /// Re-raises values that depend on parent or certificate state, then cascades to the
        /// repeatability test before re-evaluating this item's messages.
        /// </summary>
        internal void Refresh()
        {

            RaisePropertyChanged(() => WeightApplied);
            RaisePropertyChanged(() => WeightAppliedInterval);
            RaisePropertyChanged(() => SubstitutionPointsDidNotFailAndAreRequired);
            RepeatabilityTest.Refresh();
            RefreshMessages();
        }

        internal void TranslationChanged()
        {
            RaisePropertyChanged(() => Title);
        }
        #endregion Setup Methods

        public TranslationDictionary Translations
        {
            get { return TestViewModel.Translations; }
        }
        public string Title
        {
            // The translated template gets Position as its only format argument.
            get { return string.Format(Translations["SubstitutionTitle"], Position); }
        }

        public double? WeightApplied
        {
            get { return _weightApplied; }
            set
            {
                // Disabled editing is an error here, not a silent no-op.
                if (CanEditWeightApplied == false)
                    throw new InvalidOperationException("Cannot modify WeightApplied");
                // An out-of-range value is dropped silently: the old value stays and nothing is
                // raised or recomputed. Null is always accepted and clears the weight.
                if (value != null && IsInWeightAppliedRange(value.Value) == false) return;
                _weightApplied = value;
                RaisePropertyChanged(() => WeightApplied);
                // The interval can change with the weight, because on single-range devices
                // readability follows the range that contains the weight.
                RaisePropertyChanged(() => WeightAppliedInterval);
                // The parent result is updated before WeightAppliedChanged subscribers are
                // notified.
                TestViewModel.UpdateResult();

                WeightAppliedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool IsInWeightAppliedRange(double load)
        {
            // Both bounds are inclusive, and a load almost equal to the maximum also counts as
            // inside.
            return load.GreaterThanOrAlmostEqual(WeightAppliedMin) && (load < WeightAppliedMax || load.AlmostEqual(WeightAppliedMax));
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return RepeatabilityTest.Messages;
        }

        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);

        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        public IFLVCertificate CurrentCertificate => TestViewModel.CurrentCertificate;
        public double WeightAppliedInterval => Readability;
        public double WeightAppliedMin => 0;
        /// <summary>
        /// Single-range devices are capped at the device's biggest max capacity; multi-range
        /// devices at the test's current range.
        /// </summary>
        public double WeightAppliedMax
        {
            get
            {
                if (IsMultiRange == false)
                {
                    return CurrentCertificate.Device.GetBiggestFromMaxCapacity();
                }
                return TestViewModel.CurrentRange.MaxCapacity.ActualValue;
            }
        }
        public double Readability => IsMultiRange ? TestViewModel.CurrentRange.Readability : CurrentWeightRange.Readability;

        public double Verification => IsMultiRange ? TestViewModel.CurrentRange.Verification : CurrentWeightRange.Verification;

        private bool IsMultiRange => CurrentCertificate.Device.InstrumentType == RangeType.MultiRange;

        public Range CurrentWeightRange
        {
            get
            {
                // With no weight yet, the range for load 0 is used, so readability and
                // verification still have a value.
                if (WeightApplied == null)
                {
                    return CurrentCertificate.Device.GetRangeByLoad(0);
                }
                return CurrentCertificate.Device.GetRangeByLoad(WeightApplied.Value);
            }
        }

        public bool CanEditWeightApplied => TestViewModel.IsEditingEnabled;

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            // The listener from the constructor is removed, and the owned repeatability test is
            // disposed with this item.
            this.RemoveIsValidListener(TestViewModel);
            RepeatabilityTest?.Dispose();
        }

        public SubstitutionPoint GetSubstitutionPoint()
        {
            // A null weight is copied as null; both error values use the repeatability test's
            // indication error format.
            return new SubstitutionPoint
            {
                WeightApplied = WeightApplied,
                IndicationError = new NumberDisplay(RepeatabilityTest.IndicationError, RepeatabilityTest.IndicationErrorFormat),
                MaxIndicationError = new NumberDisplay(RepeatabilityTest.MaxIndicationError,RepeatabilityTest.IndicationErrorFormat),
                RepeatabilityTest = RepeatabilityTest.GetRepeatabilityTest(),
            };
        }

        public bool SubstitutionPointsDidNotFailAndAreRequired =>
            TestViewModel.SubstitutionPointsDidNotFail && !TestViewModel.Failed;

        public class SubstitutionPointViewModelValidator : BaseValidator<SubstitutionPointViewModel>
        {
            public SubstitutionPointViewModelValidator()
            {
                // All three weight rules apply only while the parent reports its substitution
                // points as not failed and is not failed itself.
                When(x => x.SubstitutionPointsDidNotFailAndAreRequired,  all);
            }

            private void all()
            {
                RuleFor(x => x.WeightApplied).NotEmpty().WithMessage("SubstitutionRequired");
                // The WeightApplied != null condition guards the .Value access; the rule fails
                // when the parent finds the weight finer than readability.
                RuleFor(x => x.WeightApplied).Must((vm, x) => vm.TestViewModel.IsFinerThanReadability(vm.WeightApplied.Value) == false).When(x =>x.SubstitutionPointsDidNotFailAndAreRequired && x.WeightApplied != null).WithMessage("SubstitutionCoarseness");
                // Repeats the setter's range check, which can only fail for a stored weight if the
                // maximum changed after it was set.
                RuleFor(x => x.WeightApplied).Must((vm, x) => vm.IsInWeightAppliedRange(vm.WeightApplied.Value)).When(x => x.SubstitutionPointsDidNotFailAndAreRequired && x.WeightApplied != null).WithMessage("SubstitutionNotInRange");
            }
        }
    }
}
