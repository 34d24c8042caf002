/*
 * Drives the dynamic accuracy test screen. Each test point of the procedure becomes a dynamic
 * reading row, and the rows are shown through a collection view grouped by their translated
 * location. Focusing a row switches the illustration to the image for that row's location and
 * position, and a translation change regroups the view. On an As Left run the selected box's
 * dimension is pushed once all rows exist. Save turns the rows back into test points through the
 * two injected creators and hands them to the procedure.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using PRIRONOR.Certificates.DIM.Models.Test;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Dynamic
{
    public class DynamicDimensionalAccuracyViewModel : BaseReadingBasedTestProcedureViewModel<LocationOption>
    {
        public static DynamicDimensionalAccuracyViewModel CreateDynamicDimensionalAccuracyViewModel(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel, bool isAsLeft,
            TestProcedure<LocationOption> testProcedure)
        {
            // The screen name is the Dynamic test name, as TestType returns.
            return new DynamicDimensionalAccuracyViewModel(baseViewModel, nameof(StaticDynamicOption.Dynamic), isAsLeft,
                testProcedure, TestPoint<LocationOption>.InitializeTestPointForOptionalReadings, OptionalReading.InitializeOptionalReading);
        }

        private readonly Func<string, double, double, IndicationResult, bool, OptionalReading> readingCreator;

        private readonly Func<bool, int, LocationOption, string, OptionalReading, OptionalReading,
            OptionalReading, bool, TestPoint<LocationOption>> testPointCreator;

        private DynamicDimensionalAccuracyViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            string screenName, bool isAsLeft, TestProcedure<LocationOption> testProcedure,
            Func<bool, int, LocationOption, string, OptionalReading, OptionalReading, OptionalReading, bool, TestPoint<LocationOption>> testPointCreator,
            Func<string, double, double, IndicationResult, bool, OptionalReading> readingCreator) : base(baseViewModel, screenName,
            isAsLeft, testProcedure, false)
        {
            this.readingCreator = readingCreator;
            this.testPointCreator = testPointCreator;
            // No row has focus yet, so location and position are empty and the path ends in just
            // the test name and type, for example .../Dimensioning/Accuracy/Dynamic.png.
            ImageUri = GetFormatedImageUri();
            var deviceConfiguration = CurrentCertificate.Device.Configuration;

            // The ObservableCollection constructor enumerates the lazy sequence exactly once, so
            // each row is created and hooked to GotFocus a single time.
            Readings = new ObservableCollection<BaseTestReadingItemViewModel>(InitializerReadings(testProcedure, deviceConfiguration, isAsLeft));

            // WPF returns the same default view for the same source, so the grouping added here
            // applies wherever Readings is bound through its default view.
            GroupedReadingView = CollectionViewSource.GetDefaultView(Readings);
            var groupedReadingDescription = new PropertyGroupDescription(nameof(DynamicReadingItemViewModel.LocationTranslation));
            GroupedReadingView.GroupDescriptions.Add(groupedReadingDescription);

            if (isAsLeft)
            {
                // Only As Left runs seed the rows with the selected box's dimension, converted to
                // the device's unit of measure, and this runs only after Readings is filled.
                OnTestValueUpdated(SelectedBox.GetDimension(CurrentCertificate.Device.Configuration.UnitOfMeasure));
            }
        }
        public ICollectionView GroupedReadingView { get; set; }

        public override string ImageResourcePath => "/NorreRo.Core;component/Resources/Images/Dimensioning/{0}/{1}{2}{3}.png";

        public override string TestName => "Accuracy";

        public override string TestType => "Dynamic";

        public override void Save()
        {
            // Select is lazy, so rows are converted only as UpdateValues enumerates them, and the
            // cast requires every row to be a DynamicReadingItemViewModel.
            var testPoints =
               Readings.Cast<DynamicReadingItemViewModel>().Select(x => x.ToModel(testPointCreator, readingCreator));

            TestProcedure.UpdateValues(SelectedBox, testPoints, !IsAsLeft);
        }

        protected override void FocusedPointChanged(BaseTestReadingItemViewModel reading)
        {
            // A row of another type yields null for both position and location, which falls back
            // to the plain test image.
            var dynamicReading = reading as DynamicReadingItemViewModel;
            ImageUri = GetFormatedImageUri(dynamicReading?.TestPointOrder, dynamicReading?.LocationOption);
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // Groups are keyed on LocationTranslation, so the view must be refreshed for group
            // headers and membership to pick up the new language.
            GroupedReadingView.Refresh();
        }

        private string GetFormatedImageUri(int? readingPosition = null, LocationOption? location = null)
        {
            // Fills name, type, location and position into the path in that order; location Full
            // and position 2 give .../Dimensioning/Accuracy/DynamicFull2.png.
            return string.Format(ImageResourcePath, TestName, TestType, location?.ToString() ?? string.Empty,
                readingPosition?.ToString() ?? string.Empty);
        }

        private IEnumerable<DynamicReadingItemViewModel> InitializerReadings(
            TestProcedure<LocationOption> testProcedure,
            DimensioningConfiguration deviceConfiguration, bool isAsLeft)
        {
            return testProcedure.TestPoints.Select(x =>
            {
                var reading = DynamicReadingItemViewModel.InitializeReading(this,
                    testProcedure.SelectedEquipment.GetDimension(deviceConfiguration.UnitOfMeasure),
                    deviceConfiguration.Readability, testProcedure.Tolerance, isAsLeft, x);
                // The focus hook keeps the illustration following whichever row is being edited.
                reading.GotFocus += FocusedPointChanged;

                return reading;
            });
        }
    }

    /// <summary>
    /// Adds no rules of its own, so validation comes entirely from the dimensioning base validator.
    /// </summary>
    public class DynamicDimensionalAccuracyViewModelValidator : DimensioningBaseTestValidator<DynamicDimensionalAccuracyViewModel>
    {
        public DynamicDimensionalAccuracyViewModelValidator()
        {
        }
    }
}
