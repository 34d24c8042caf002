/*
 * Drives the static accuracy test screen. Each test point of the procedure becomes a static
 * reading row with width, length and height, and focusing a row changes the illustration to that
 * row's image. On an As Left run the selected box's dimension is sent to every row after the rows
 * are built. It reaches them through the TestValueUpdated subscription that each row makes when it
 * is created. Save converts the rows back into test points through the two injected creators.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using PRIRONOR.Certificates.DIM.Models.Test;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;


namespace NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Static
{
    public sealed class StaticDimensionalAccuracyViewModel : BaseReadingBasedTestProcedureViewModel<LocationOption>
    {
        public static StaticDimensionalAccuracyViewModel CreateStaticDimensionalAccuracyViewModel(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel, bool isAsLeft,
            TestProcedure<LocationOption> testProcedure)
        {
            // Static points use the plain Reading and TestPoint initializers, not the
            // optional-reading variants that the dynamic screen passes.
            return new StaticDimensionalAccuracyViewModel(baseViewModel, nameof(StaticDynamicOption.Static), isAsLeft,
                testProcedure, TestPoint<LocationOption>.InitializeTestPointForOption, Reading.InitializeReading);
        }

        private readonly Func<string, double, double, IndicationResult, Reading> readingCreator;

        private readonly Func<bool, int, string, Reading, Reading, Reading, TestPoint<LocationOption>>
            testPointCreator;

        private StaticDimensionalAccuracyViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            string screenName, bool isAsLeft, TestProcedure<LocationOption> testProcedure,
            Func<bool, int, string, Reading, Reading, Reading, TestPoint<LocationOption>> testPointCreator,
            Func<string, double, double, IndicationResult, Reading> readingCreator) : base(baseViewModel, screenName,
            isAsLeft, testProcedure, false)
        {
            this.testPointCreator = testPointCreator;
            this.readingCreator = readingCreator;
            ImageUri = GetFormatedImageUri();

            var deviceConfiguration = CurrentCertificate.Device.Configuration;
            // The rows are built eagerly by the ObservableCollection constructor, so each one has
            // subscribed to this view model's TestValueUpdated before the As Left call below fires
            // it; moving that call above this line would reach no rows.
            Readings = new ObservableCollection<BaseTestReadingItemViewModel>(testProcedure.TestPoints.Select(x =>
            {
                var reading = StaticReadingItemViewModel.InitializeReading(this,
                    testProcedure.SelectedEquipment.GetDimension(deviceConfiguration.UnitOfMeasure),
                    deviceConfiguration.Readability, testProcedure.Tolerance, isAsLeft, x);

                reading.GotFocus += FocusedPointChanged;

                return reading;
            }));

            if (isAsLeft)
            {
                OnTestValueUpdated(SelectedBox.GetDimension(CurrentCertificate.Device.Configuration.UnitOfMeasure));
            }
        }

        public override string TestName => "Accuracy";

        public override string TestType => nameof(StaticDynamicOption.Static);

        public override void Save()
        {
            // Each row must be a StaticReadingItemViewModel for the cast to succeed, and
            // conversion happens lazily while UpdateValues enumerates the sequence.
            var testPoints =
                Readings.Cast<StaticReadingItemViewModel>().Select(x => x.ToModel(testPointCreator, readingCreator));

            TestProcedure.UpdateValues(SelectedBox, testPoints, !IsAsLeft);
        }

        protected override void FocusedPointChanged(BaseTestReadingItemViewModel reading)
        {
            // The image changes by test point order only, since static rows carry no location.
            ImageUri = GetFormatedImageUri(reading.TestPointOrder);
        }

        private string GetFormatedImageUri(int? readingPosition = null)
        {
            // The inherited ImageResourcePath is used here, unlike the dynamic screen's own path,
            // and it is filled with type, position and name in that order.
            return string.Format(ImageResourcePath, TestType, readingPosition?.ToString() ?? string.Empty,
                TestName);
        }
    }

    /// <summary>
    /// Has no rules of its own beyond the dimensioning base validator.
    /// </summary>
    public class StaticDimensionalAccuracyViewModelValidator : DimensioningBaseTestValidator<StaticDimensionalAccuracyViewModel>
    {
        public StaticDimensionalAccuracyViewModelValidator()
        {
        }
    }
}
