/*
 * View model for one truck-scale eccentricity test. It derives the platter points, the platter
 * images and a suggested applied weight from the chosen scale type and method. Choosing a scale
 * type sets off a chain: notifications, copying the method to other tests, redrawing the platter,
 * clearing readings and recomputing the weight. The test at position 1 owns the method for the
 * whole run. A nested FluentValidation validator reports missing selections, unsuitable weights
 * and accuracy-of-zero corrections as errors or warnings.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using NorreRo.Core.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    public partial class EccentricityTruckTestViewModel : EccentricityTestBaseViewModel, IEccentricityTruckTestViewModelData
    {
        /// <summary>
        /// Chains to the overload that takes a factory, and supplies one that builds an
        /// EccentricityTruckAccuracyOfZeroViewModel from the parent and title.
        /// </summary>
        public EccentricityTruckTestViewModel(FLVBaseTestRunViewModel baseViewModel, int position, TruckTestType testType)
            : this(baseViewModel, position, testType, (parent, title) => new EccentricityTruckAccuracyOfZeroViewModel(parent, title))
        {

        }

        public class EccentricityTruckTestViewModelValidator : FLVTestValidator<EccentricityTruckTestViewModel>
        {
            public EccentricityTruckTestViewModelValidator()
            {
                // This is a warning-level rule: any accuracy-of-zero error that is not almost
                // equal to zero produces the AccuracyOfZeroAdded message.
                RuleFor(x => x.IsFocusValid).Must((vm, x) => vm.AccuracyOfZero.ErrorAoz.AlmostEqual(0)).WithState(x => MessageType.Warning)
                    .WithMessage("AccuracyOfZeroAdded");

                // Verification of every field is required only while the test has not failed.
                RuleFor(x => x.IsFocusValid).Equal(true).When(x => !x.IsTestFailed)
                    .WithMessage("AllFieldsRequireVerification");

                RuleFor(x => x.SelectedScaleType).NotEmpty().WithMessage("ScaleTypeRequired");

                RuleFor(x => x.PlatterPoints).NotEmpty().WithMessage("PlatterPointsRequired");

                RuleFor(x => x.Method).NotEmpty().WithMessage("MethodRequired");

                RuleFor(x => x.WeightApplied).NotEmpty().WithMessage("WeightAppliedRequired");

                RuleFor(x => x.WeightApplied).Must((vm, x) => !vm.IsFinerThanReadability(x)).WithMessage("WeightAppliedTooFine");

                RuleFor(x => x.WeightApplied).Must((vm, x) => vm.WeightAppliedInRange(vm.WeightApplied)).WithMessage("WeightAppliedNotInRange");

                // Must(false) always fails, so the When guard turns this into a warning that shows
                // the dynamic weight hint exactly when that hint is non-blank.
                RuleFor(x => x.WeightAppliedMessage).Must(a => false).When(x => !string.IsNullOrWhiteSpace(x.WeightAppliedMessage))
                    .WithState(x => MessageType.Warning)
                    .WithMessage("{0}", x => x.WeightAppliedMessage);

                RuleFor(x => x.WeightAppliedMessage).Must(a => false).WithState(x => MessageType.Warning).WithMessage("WeightBetween1And10E");
            }
        }

        private EnumListItem<ScaleType> _selectedScaleType;

        public List<EnumListItem<ScaleType>> ScaleTypes { get; }

        public EnumListItem<ScaleType> SelectedScaleType
        {
            get => _selectedScaleType;
            set
            {
                _selectedScaleType = value;

                RaisePropertyChanged("SelectedScaleType");
                RaisePropertyChanged("ScaleAndMethodSelected");

                // These steps read PlatterPoints, which is derived from SelectedScaleType, so they
                // must run after the field is set.
                UpdateMethodForStaticTest();
                UpdatePlatterImage();
                ResetReadings();

                RecalculateWeightApplied();
            }
        }

        private void RecalculateWeightApplied()
        {
            // Only standard-platter shapes in a static test with a non-zero point count get an
            // automatic weight; in any other case WeightApplied is left unchanged.
            if(SelectedScaleType == null || !PlatterPoints.HasValue || PlatterPoints.Value == 0 || !IsStandardPlatterScaleTypeSelected || !IsStaticTest) return;
         
            // The capacity is spread over all points but one. For example, 5 points give a divisor
            // of 4, so a maximum of 60000 becomes 15000 before it is rounded against the
            // verification value.
            var numberOfPoints = PlatterPoints.Value - 1;

            // Multi-range devices use the current range; otherwise the largest maximum capacity is
            // paired with the finest range's verification value.
            var maxCapacity = IsMultiRange ? CurrentRange.MaxCapacity.ActualValue : CurrentCertificate.Device.GetBiggestFromMaxCapacity();
            var verification = IsMultiRange ? CurrentRange.Verification.ActualValue : CurrentCertificate.Device.GetRange(RangeOption.FinestRange).Verification.ActualValue;

            // The flag is true only while this computed value is assigned and is cleared straight
            // after.
            _skipResetWeightAppliedWarning = true;

            WeightApplied = (maxCapacity / numberOfPoints).RoundToNearestCeiling(verification);

            _skipResetWeightAppliedWarning = false;
        }

        private bool IsStandardPlatterScaleTypeSelected => SelectedScaleType != null && 
                                                            (SelectedScaleType.Value == ScaleType.Standard ||
                                                             SelectedScaleType.Value == ScaleType.Oval ||
                                                             SelectedScaleType.Value == ScaleType.LShaped ||
                                                             SelectedScaleType.Value == ScaleType.UShaped ||
                                                             SelectedScaleType.Value == ScaleType.TShaped ||
                                                             SelectedScaleType.Value == ScaleType.Round);

        public override EnumListItem<FlvTestMethod> Method
        {
            get => base.Method;
            set
            {
                base.Method = value;
                UpdateMethodForStaticTest();
            }
        }

        public override int? PlatterPoints => EccentricityDefaultPlatterPointsProvider.ScaleTypeDefinedPoints(SelectedScaleType?.Value);

        private void UpdateMethodForStaticTest()
        {
            if(!IsFirstTest) return;

            // Pushes the first test's method to every other test. Their setters call back here but
            // stop at the IsFirstTest guard, so the copy does not recurse. Cast throws if any test
            // in the run is of another type.
            BaseViewModel.GetTests().Cast<EccentricityTruckTestViewModel>().Where(t => !t.IsFirstTest).ForEach(t => t.Method = Method);
        }

        public override bool ScaleAndMethodSelected => Method != null && SelectedScaleType != null;

        protected override void RestoreTest()
        {
            base.RestoreTest();
            
            PlatterPoints = CurrentTest.PlatterPoints;
        }

        public bool SkipRemainingTests { get; set; }

        protected override string WeightAppliedMessage
        {
            get
            {
                // With 4 points the hint is the max-divided-by-3 text. With 6 to 14 even points
                // the count minus one is formatted in, so 8 points give 7. Any other count yields
                // an empty string, which keeps the validator warning silent.
                if(!PlatterPoints.HasValue) return "";

                switch (PlatterPoints.Value)
                {
                    case 4:
                        return Translations["WeightAppliedMaxDiv3"];
                    case 6:
                    case 8:
                    case 10:
                    case 12:
                    case 14:
                        return string.Format(Translations["WeightAppliedMaxDivPoints"], PlatterPoints - 1);
                }

                return "";
            }
        }

        /// <summary>
        /// A failed calculated Result fails the test even when the base check passes.
        /// </summary>
        public override bool IsTestFailed => base.IsTestFailed || Result == IndicationResult.Fail;

        protected override void UpdatePlatterImage()
        {
            if(!PlatterPoints.HasValue) return;

            var (image, height) = EccentricityDefaultPlatterImageProvider.ScaleTypeDefinedImage(SelectedScaleType.Value, CurrentReading, PlatterPoints.Value);

            PlatterImageHeight = height;
            PlatterImageUri = image;

            ArrowImageUri = EccentricityDefaultPlatterArrowImageProvider.ReadingPositionDefinedImage(SelectedScaleType.Value, CurrentReading, PlatterPoints.Value);
        }

        private string _arrowImageUri;
        public string ArrowImageUri
        {
            get => _arrowImageUri;
            set
            {
                if (_arrowImageUri == value) return;
                _arrowImageUri = value;
                RaisePropertyChanged(nameof(ArrowImageUri));
            }
        }

        private bool _isStaticTest;
        public bool IsStaticTest
        {
            get => _isStaticTest;
            set
            {
                _isStaticTest = value;
                RaisePropertyChanged(nameof(IsStaticTest));
            }
        }

        public bool IsFirstTest => Position  == 1;

        /// <summary>
        /// Only the first test allows the method to be edited, which matches the propagation in
        /// UpdateMethodForStaticTest.
        /// </summary>
        public bool IsMethodEnabled => IsEditingEnabled && IsFirstTest;

        protected override EccentricityReadingItem CreateReading(int position) => new EccentricityReadingItem(this, position);
    }
}
