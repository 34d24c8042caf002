/*
 * Represents one dynamic performance test point as three optional axis readings labelled with a
 * translated location. The factory takes the axis values from the current run's stored reading.
 * Whether each axis was collected comes from the As Found reading. The row then subscribes to
 * exactly one of the parent's two test values, minimum or maximum assessment. It keeps its
 * location label current by raising a change on translation updates, and ToModel packs the axes,
 * location and order back into a test point.
 */
using System;
using ISFS.WPF.Core;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using NorreRo.Core.Common;
using System.Windows;

namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Dynamic
{
    public class DynamicPerformanceReadingViewModel : BasePerformanceTestReadingItemViewModel
    {
        public static DynamicPerformanceReadingViewModel InitializeReading(
            DynamicDimensionalPerformanceViewModel parentListener, 
            Dimension testValue, 
            Dimension readability,
            FormatableDimension tolerance, 
            bool isAsLeft,
            bool isReadingForMinAssessment,
            TestPoint<LocationOption> dimensionTestPoint)
        {

            var reading = (isAsLeft ? dimensionTestPoint.AsLeftReading : dimensionTestPoint.AsFoundReading) as DimensionReading;

            // These three are read from AsFoundReading even when isAsLeft is true, so an As Left
            // row inherits the As Found collection state of each axis.
            var asFoundReadings = (dimensionTestPoint.AsFoundReading as DimensionReading)?.Width as OptionalReading;
            var asFoundLength = (dimensionTestPoint.AsFoundReading as DimensionReading)?.Length as OptionalReading;
            var asFoundHeight = (dimensionTestPoint.AsFoundReading as DimensionReading)?.Height as OptionalReading;
            var asWidth = reading.Width as OptionalReading;
            var asLength = reading.Length as OptionalReading;
            var asHeight = reading.Height as OptionalReading;

            var readingViewModel = new DynamicPerformanceReadingViewModel(
                parentListener, 
                testValue, 
                Dimension.CreateDimension(tolerance.Height,
                    tolerance.Width, 
                    tolerance.Length),
                readability, 
                isAsLeft,
                dimensionTestPoint.TestPointOrderNumber,
                dimensionTestPoint.UnitOfMeasure,
                isReadingForMinAssessment,
                asWidth, asFoundReadings.ReadingCollected, asLength,
                asFoundLength.ReadingCollected, asHeight, asFoundHeight.ReadingCollected, dimensionTestPoint.TestPointName.Value);

            readingViewModel.AddIsValidListener(parentListener);

            // A min assessment row listens to TestValue and any other row to
            // MaxAssessmentTestValue, so a row only receives dimension updates from the assessment
            // it belongs to.
            if (isReadingForMinAssessment)
            {
                parentListener.TestValue.TestDimensionValueUpdated += readingViewModel.UpdateDimensionDimensionValueForMinAssessment;
            }
            else
            {
                parentListener.MaxAssessmentTestValue.TestDimensionValueUpdated += readingViewModel.UpdateDimensionDimensionValueForMaxAssessment;
            }

            return readingViewModel;
        }

        private readonly Func<TranslationDictionary> translationsFunc;

        private DynamicPerformanceReadingViewModel(
            BasePerformanceTestProcedureViewModel parentListener, 
            Dimension testValue,
            Dimension tolerance,
            Dimension readability,
            bool isAsLeft,
            int testPointOrder,
            string unitOfMeasure,
            bool isReadingForMinAssessment,
            OptionalReading width, 
            bool widthCollected,
            OptionalReading length,
            bool lengthCollected,
            OptionalReading height,
            bool heightCollected,
            LocationOption testPointNameTranslationKey)
            : base(parentListener, isAsLeft, testPointOrder, unitOfMeasure, isReadingForMinAssessment)
        {
            // This subscription lets the base view model's translation event trigger a
            // LocationTranslation refresh for this row.
            parentListener.BaseViewModel.TranslationsUpdatedHandler += TranslationsUpdated;
            LocationOption = testPointNameTranslationKey;

            // The lambda reads parentListener.Translations at call time, so each lookup uses
            // whatever dictionary the parent holds at that moment.
            translationsFunc = () => parentListener.Translations;
            // Each axis gets the negated As Found collected flag as its last argument; for
            // example, a width not collected As Found passes true.
            Height = OptionalDimensionReadingViewModel.InitializeReading(this, testValue.Height, tolerance.Height, unitOfMeasure, height, readability.Height,
                !heightCollected);
            Width = OptionalDimensionReadingViewModel.InitializeReading(this, testValue.Width, tolerance.Width, unitOfMeasure, width, readability.Width,
                !widthCollected);
            Length = OptionalDimensionReadingViewModel.InitializeReading(this, testValue.Length, tolerance.Length, unitOfMeasure, length, readability.Length,
                !lengthCollected);
        }

        public LocationOption LocationOption { get; }

        /// <summary>
        /// The enum name, such as Full, is the key looked up in the current translation dictionary.
        /// </summary>
        public string LocationTranslation => translationsFunc()[LocationOption.ToString()];

        public Visibility SkipCheckBoxVisibility
        {
            get
            {
                // Hidden rather than Collapsed keeps the checkbox's layout space, so the Full row
                // stays aligned with the others while showing no skip box.
                return LocationOption.ToString() == "Full" ? Visibility.Hidden : Visibility.Visible;
            }       
        }

        public TestPoint<LocationOption> ToModel(
            Func<bool, int, LocationOption, string, OptionalReading, OptionalReading, OptionalReading, TestPoint<LocationOption>>
                testPointCreator,
            Func<string, double, double, IndicationResult, bool, OptionalReading> readingCreator)
        {
            // The axis view models must be OptionalDimensionReadingViewModel instances for these
            // casts, and readings go in width, height, length order after order, location and
            // unit.
            return testPointCreator(IsAsLeft, TestPointOrder, LocationOption, UnitOfMeasure,
                (Width as OptionalDimensionReadingViewModel).ToModel(readingCreator),
                (Height as OptionalDimensionReadingViewModel).ToModel(readingCreator),
                (Length as OptionalDimensionReadingViewModel).ToModel(readingCreator));
        }

        private void TranslationsUpdated(object sender, EventArgs e)
        {
            // Raising the change makes bindings re-read LocationTranslation, which then resolves
            // against the new translations.
            RaisePropertyChanged(nameof(LocationTranslation));
        }
    }

    /// <summary>
    /// Adds no rules beyond BaseValidator.
    /// </summary>
    public class DynamicPerformanceReadingViewModelValidator : BaseValidator<DynamicPerformanceReadingViewModel>
    {
        public DynamicPerformanceReadingViewModelValidator()
        {
        }
    }
}
