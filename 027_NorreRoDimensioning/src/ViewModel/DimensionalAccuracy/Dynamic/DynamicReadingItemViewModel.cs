/*
 * Represents one location in the dynamic dimensional accuracy test. It holds three optional
 * readings, one each for height, width and length. A single not-performed flag is pushed down to
 * all three children, and test value changes raised by the parent screen are passed on to them.
 * The children's messages are combined into this item's messages. ToModel builds the test point
 * through creator functions that the caller supplies.
 */
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Dynamic
{
    public sealed class DynamicReadingItemViewModel : BaseDimensionTestReadingItemViewModel
    {
        private readonly Func<TranslationDictionary> translationsFunc;
        private bool testPointNotPerformed;

        public static DynamicReadingItemViewModel InitializeReading(DynamicDimensionalAccuracyViewModel parentListener, Dimension testValue,
            Dimension readability, FormatableDimension tolerance, bool isAsLeft, TestPoint<LocationOption> dimensionTestPoint)
        {
            // The isAsLeft flag picks which stored reading seeds the three children.
            var reading = (isAsLeft ? dimensionTestPoint.AsLeftReading : dimensionTestPoint.AsFoundReading) as DimensionReading;

            // The tolerance is copied into a Dimension with the same height, width and length. The
            // not-performed flag is the inverse of TestPointPerformed, and the readings are passed
            // in width, length, height order to match the constructor.
            var dimensionReadingItemVM = new DynamicReadingItemViewModel(parentListener, testValue,
                Dimension.CreateDimension(tolerance.Height, tolerance.Width, tolerance.Length), readability, isAsLeft,
                dimensionTestPoint.TestPointOrderNumber, dimensionTestPoint.UnitOfMeasure,
                dimensionTestPoint.TestPointName.Value, !dimensionTestPoint.TestPointPerformed, (Reading)reading.Width, (Reading)reading.Length, (Reading)reading.Height);

            dimensionReadingItemVM.AddIsValidListener(parentListener);
            // This subscription lets later test value changes on the parent screen reach all three
            // child readings.
            parentListener.TestValueUpdated += dimensionReadingItemVM.UpdateTestValue;
            return dimensionReadingItemVM;
        }

        private DynamicReadingItemViewModel(BaseReadingBasedTestProcedureViewModel<LocationOption> parentListener, Dimension testValue, Dimension tolerance, Dimension readability, 
            bool isAsLeft, int testPointOrder, string unitOfMeasure, LocationOption location, bool testPointNotPerformed, Reading width, Reading length, Reading height)
            : base(parentListener, isAsLeft, testPointOrder, unitOfMeasure)
        {
            parentListener.BaseViewModel.TranslationsUpdatedHandler += TranslationsUpdated;
            LocationOption = location;
            translationsFunc = () => parentListener.Translations;

            // The children have to exist before TestPointNotPerformed is assigned below, because
            // its setter casts and updates them.
            Height = OptionalDimensionReadingViewModel.InitializeReading(this, testValue.Height, tolerance.Height, unitOfMeasure, height, readability.Height, testPointNotPerformed);
            Width = OptionalDimensionReadingViewModel.InitializeReading(this, testValue.Width, tolerance.Width, unitOfMeasure, width, readability.Width, testPointNotPerformed);
            Length = OptionalDimensionReadingViewModel.InitializeReading(this, testValue.Length, tolerance.Length, unitOfMeasure, length, readability.Length, testPointNotPerformed);
            // Going through the setter instead of the field raises both bound properties and sets
            // the flag again on every child.
            TestPointNotPerformed = testPointNotPerformed;
        }

        public LocationOption LocationOption { get; }

        public string LocationTranslation => translationsFunc()[LocationOption.ToString()];

        /// <summary>
        /// Only the first test point hides the not-performed control. Every later point can be
        /// marked not performed.
        /// </summary>
        public Visibility NotPerformedVisibility => TestPointOrder == 1 ? Visibility.Collapsed : Visibility.Visible;

        public bool TestPointEnabled => !TestPointNotPerformed;

        public bool TestPointNotPerformed
        {
            get { return testPointNotPerformed; }
            set
            {
                testPointNotPerformed = value;
                RaisePropertyChanged("TestPointNotPerformed");
                RaisePropertyChanged("TestPointEnabled");
                // Marking the point not performed marks all three dimensions the same way, so they
                // stay consistent with the point.
                UpdateDimensionsIsPerformed(value);
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Messages are listed in length, width, height order.
            return ((OptionalDimensionReadingViewModel)Length).Messages.Concat(
                ((OptionalDimensionReadingViewModel)Width).Messages).Concat(
                ((OptionalDimensionReadingViewModel)Height).Messages);
        }

        public TestPoint<LocationOption> ToModel(Func<bool, int, LocationOption, string, OptionalReading, OptionalReading, OptionalReading,
            bool, TestPoint<LocationOption>> testPointCreator, Func<string, double, double, IndicationResult, bool, OptionalReading> readingCreator)
        {
            // The creator receives width, height and length in that order, which is not the order
            // the constructor uses, followed by a performed flag equal to !TestPointNotPerformed.
            return testPointCreator(IsAsLeft, TestPointOrder, LocationOption, UnitOfMeasure, 
                ((OptionalDimensionReadingViewModel)Width).ToModel(readingCreator), ((OptionalDimensionReadingViewModel)Height).ToModel(readingCreator),
                ((OptionalDimensionReadingViewModel)Length).ToModel(readingCreator), !TestPointNotPerformed);
        }

        private void TranslationsUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged("LocationTranslation");
        }

        private void UpdateDimensionsIsPerformed(bool notPerformed)
        {
            ((OptionalDimensionReadingViewModel)Length).ReadingNotPerformed = notPerformed;
            ((OptionalDimensionReadingViewModel)Width).ReadingNotPerformed = notPerformed;
            ((OptionalDimensionReadingViewModel)Height).ReadingNotPerformed = notPerformed;
        }

        /// <summary>
        /// Each child receives only its own component of the new test value.
        /// </summary>
        private void UpdateTestValue(Dimension testValue)
        {
            ((OptionalDimensionReadingViewModel)Length).UpdateTestValue(testValue.Length);
            ((OptionalDimensionReadingViewModel)Height).UpdateTestValue(testValue.Height);
            ((OptionalDimensionReadingViewModel)Width).UpdateTestValue(testValue.Width);
        }
    }

    public class DynamicReadingItemViewModelValidator : BaseValidator<DynamicReadingItemViewModel>
    {
        public DynamicReadingItemViewModelValidator()
        {
        }
    }
}
