/*
 * Runs a repeatability test: one ReadingItem row per test point, judged by whether the spread
 * between the highest and lowest reading exceeds the allowable error for the test load. The
 * constructor takes the tolerance and test load from the certificate specification, builds the
 * rows through UpdateReadings, then gets AllowableError from the certificate for that load. Each
 * row's Reading setter calls back UpdateRangeOfResult, so every edit recomputes the range and the
 * result. Changing TestPoints, Tolerance or TestLoad reshapes or refreshes the rows. Save writes
 * the load, tolerance, result and range into the certificate's repeatability test, then each row
 * saves its own point; Restore reads them back the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Repeatability;
namespace NorreRo.AlroLia.ViewModels.Tests
{
    public class RepeatabilityTestViewModel : AlroLiaTestLoadBaseTestViewModel
    {
        #region Class Data Members
        /// <summary>
        /// Maximum minus minimum of all readings; Result compares it against AllowableError.
        /// </summary>
        private double _rangeOfResult;
        private double _allowableError;
        private int _testPoints;
        private double _tolerance;
        #endregion


        #region Class PROPERTIES

        public int MinTestPoints
        {
            get { return CurrentCertificate.MinRepeatabilityTestPoints; }
        }

        public int MaxTestPoints
        {
            get { return CurrentCertificate.MaxRepeatabilityTestPoints; }
        }

        public RepeatabilityTestViewModel(BaseTestRunViewModel<IOVscCertificate> baseViewModel, int position, int testPoints)
            : base(baseViewModel, position)
        {
            // Kept false while the constructor runs the property setters below, and set true only
            // at the end.
            IsInitialized = false;

            // Create the readings collection
            Readings = new ObservableCollection<ReadingItem>();

            var specs = baseViewModel.CurrentCertificate.Specification;

            // Setting Tolerance here calls UpdateReadings, which returns at once because
            // _testPoints is still 0 and no rows exist yet.
            if (IsCustomerSpecification)
                Tolerance = specs.ShouldUse && specs.RepeatabilityTolerance.HasValue ? specs.RepeatabilityTolerance.Value : 0;

            if (specs.ShouldUse)
            {
                // Only the load for the current pass is taken; if the matching specification load
                // is null, TestLoad keeps its previous value.
                if (CurrentCertificate.CurrentOption == Options.AsFound && specs.RepeatabilityTestLoadAsFound != null)
                {
                    TestLoad = specs.RepeatabilityTestLoadAsFound.Value;
                }
                else if (CurrentCertificate.CurrentOption == Options.AsLeft && specs.RepeatabilityTestLoadAsLeft != null)
                {
                    TestLoad = specs.RepeatabilityTestLoadAsLeft.Value;
                }
            }

            // Assigned to the field, not the property, so no change notification fires; the rows
            // are then built by the explicit UpdateReadings call.
            _testPoints = testPoints;

            UpdateReadings();

            // Copy the data
            Readings.ForEach(x =>
            {
                // Only on the as-left pass, and only for the point stored first in the certificate
                // list, is that point's as-found reading and tolerance copied into the matching
                // row; if that row is test point 1, its reading also becomes TestLoad through
                // UpdateRangeOfResult.
                var point = baseViewModel.CurrentCertificate.Repeatability.Test.TestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);

                if (point != null && CurrentCertificate.CurrentOption == Options.AsLeft &&
                    baseViewModel.CurrentCertificate.Repeatability.Test.TestPoints.IndexOf(point) == 0)
                {
                    x.Reading = (double)point.AsFound.Reading;

                    x.Tolerance = (double)point.AsFound.Tolerance;

                }
            });

            // The AllowableError setter also copies the value into Tolerance, which refreshes
            // every row's tolerance.
            AllowableError = CurrentCertificate.GetTolerance(TestLoad);

            IsInitialized = true;
        }

        public override string FormatString
        {
            // The display format comes from one tenth of the device verification interval at the
            // test load; for example, a verification of 20 gives a format for 2.
            get { return (CurrentCertificate.Device.GetVerification(TestLoad) * 0.1).GetFullFormatString(); }
        }

        public bool NumberOfReadingsEnabled
        {
            // Editable only while editing is on and the as-found pass has not yet been performed.
            get { return IsEditingEnabled && !AsFoundPerformed; }
        }



        #endregion

        #region Methods

        /// <summary>
        /// The reading of test point 1 becomes the test load. The range is taken over all rows; for
        /// example, readings 1000, 1002 and 999 give a range of 3. Focus becomes valid once the row
        /// with the highest test point is entered.
        /// </summary>
        public void UpdateRangeOfResult(int testPoint, double reading)
        {
            // If this changes TestLoad, that setter refreshes the tolerance and rows and fetches
            // the allowable error again.
            if (testPoint == 1)
                TestLoad = reading;

            if (Readings.Count > 0)
                RangeOfResult = Readings.Max(x => x.Reading) - Readings.Min(x => x.Reading);

            if (testPoint == Readings.Max(y => y.TestPoint))
                IsFocusValid = true;

            // Raised even when the range is unchanged, because the row's ManualResult was just
            // cleared and Result depends on it.
            RaisePropertyChanged(() => Result);
        }

        /// <summary>
        /// Order matters here: setting TestPoints first resizes the rows to the stored count, so
        /// each row exists before it restores its own point. The load is always taken from the
        /// as-found field.
        /// </summary>
        public override void Restore()
        {
            base.Restore();

            // Get the repeatability test on the certificate
            RepeatabilityTest test = CurrentCertificate.Repeatability.Test;

            // With no stored test, the rows keep their current values.
            if (test == null)
                return;

            TestLoad = (double)test.TestLoadAsFound;

            TestPoints = test.TestPoints.Count();

            // Restore all the readings
            foreach (ReadingItem item in this.Readings)
                item.Restore(test);

        }

        /// <summary>
        /// Counts outside 1 to MaxTestPoints leave the rows untouched; the validator reports them
        /// instead. Extra rows are trimmed from the end, and new rows are numbered on from the
        /// current count; for example, going from 3 to 5 adds test points 4 and 5.
        /// </summary>
        protected sealed override void UpdateReadings()
        {
            // Only update if the number of test points is valid
            if (TestPoints < 1 || TestPoints > MaxTestPoints)
                return;

            // Don't let the points be too large
            while (Readings.Count > TestPoints)
                Readings.RemoveAt(TestPoints);

            foreach (ReadingItem reading in Readings)
            {
                // Update the tolerances to work with the same format string
                if (!reading.Tolerance.AlmostEqual(Tolerance))
                    reading.Tolerance = Tolerance;

                // Update the load to work with the same format string
                if (!reading.TestLoad.AlmostEqual(TestLoad))
                    reading.TestLoad = TestLoad;
            }

            // Make the points match
            while (TestPoints > Readings.Count)
            {
                // Test points are 1-based and match each row's position; Restore and Save look up
                // stored points by this number.
                int testPoint = Readings.Count + 1;
                Readings.Add(new ReadingItem(this) { TestPoint = testPoint });
            }

            ResetFocus();
        }

        public double RangeOfResult
        {
            get { return _rangeOfResult; }
            set
            {
                _rangeOfResult = value;
                RaisePropertyChanged(() => RangeOfResult);
                RaisePropertyChanged(() => Result);
            }
        }

        /// <summary>
        /// Every change also flows into Tolerance and from there into every row.
        /// </summary>
        public double AllowableError
        {
            get { return _allowableError; }
            set
            {
                _allowableError = value;
                RaisePropertyChanged(() => AllowableError);
                Tolerance = AllowableError;
            }
        }

        /// <summary>
        /// Fails if the statement is shown and any row has a manual fail, or if the absolute range
        /// exceeds AllowableError by more than an almost-equal margin; for example, with an
        /// allowable error of 2, a range of 3 fails and a range of 2 passes.
        /// </summary>
        public IndicationResult Result
        {
            get
            {
                // Check for manual results
                if (MPEStatementDisplayed && Readings.Count(u => u.ManualResult != null && u.ManualResult.Value == IndicationResult.Fail) > 0)
                    return IndicationResult.Fail;

                if (Math.Abs(RangeOfResult).AlmostCompare(AllowableError) > 0)
                    return IndicationResult.Fail;

                return IndicationResult.Pass;
            }
        }


        public ObservableCollection<ReadingItem> Readings { get; set; }

        /// <summary>
        /// Setting this resizes the rows at once; it does no range check of its own.
        /// </summary>
        public int TestPoints
        {
            get { return _testPoints; }
            set
            {
                _testPoints = value;
                RaisePropertyChanged(() => TestPoints);
                UpdateReadings();
            }
        }


        public override double Tolerance
        {
            get { return _tolerance; }
            set
            {
                // The field is stored before UpdateReadings so that the rows copy the new value.
                _tolerance = value;
                UpdateReadings();
                RaisePropertyChanged(() => Tolerance);
            }
        }

        #endregion

        #region TODs

        private double _testLoad;
        /// <summary>
        /// If the new value is almost equal to the old one, only the notification fires. Otherwise
        /// Tolerance briefly takes the old AllowableError, the rows get the new load, and then
        /// AllowableError is recomputed for the new load, which updates Tolerance and the rows
        /// again.
        /// </summary>
        public double TestLoad
        {
            get { return _testLoad; }
            set
            {
                var changed = !_testLoad.AlmostEqual(value);
                _testLoad = value;
                RaisePropertyChanged(() => TestLoad);
                if (!changed) return;
                Tolerance = AllowableError;

                // updates the readings with a new load
                UpdateReadings();

                AllowableError = CurrentCertificate.GetTolerance(TestLoad);
            }
        }

        #endregion

        #region NITP Statement
        /// <summary>
        /// Overridden so that toggling the statement re-evaluates Result, which counts manual fails
        /// only while the statement is shown.
        /// </summary>
        public override bool MPEStatementDisplayed
        {
            get { return base.MPEStatementDisplayed; }
            set
            {
                base.MPEStatementDisplayed = value;
                RaisePropertyChanged(() => Result);
            }
        }
        #endregion

        /// <summary>
        /// The view model fields are chosen by CurrentOption, while each row picks as-found or
        /// as-left by BaseViewModel.StoredOption.
        /// </summary>
        public override void Save()
        {
            CurrentCertificate.Repeatability.TestPoints = TestPoints;

            var test = CurrentCertificate.Repeatability.Test;

            // The range is computed afresh from the readings rather than taken from RangeOfResult.
            var display = new NumberDisplay
            {
                Format = FormatString,
                ActualValue = Readings.Max(x => x.Reading) - Readings.Min(x => x.Reading)
            };

            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                test.TestLoadAsFound = TestLoad;
                test.ToleranceAsFound = AllowableError;
                test.DisplayNITPStatementAsFound = MPEStatementDisplayed;
                // Both Pass and Na count as passed.
                test.AsFoundPassed = Result == IndicationResult.Pass || Result == IndicationResult.Na;
                test.MaximumErrorAsFound = display;
            }
            else
            {
                test.TestLoadAsLeft = TestLoad;
                test.ToleranceAsLeft = AllowableError;
                test.DisplayNITPStatementAsLeft = MPEStatementDisplayed;
                test.AsLeftPassed = Result == IndicationResult.Pass || Result == IndicationResult.Na;
                test.MaximumErrorAsLeft = display;
            }

            Readings.ForEach(x => x.Save(test));
        }

        public override List<BaseValidatingViewModel> Children
        {
            // A new list is built on every call, so adding to it does not change Readings.
            get { return Readings.ToList<BaseValidatingViewModel>(); }
        }
        #region ReadingItem Class

        /// <summary>
        /// One row per test point; its Reading setter clears any manual result and notifies the
        /// parent view model.
        /// </summary>
        public class ReadingItem : AlroLiaWeighingReadingViewModel<RepeatabilityTestViewModel>
        {
            public bool ShowDeviation
            {
                // Deviation is shown only on the first row, and only for one certificate type.
                get { return TestPoint == 1 && CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.MultipleReadingReportWithDecriptionForMultipleEquipmentLocations; }
            }

            public override bool DisplayToleranceDeviationPopup
            {
                get { return false; }
            }

            public double Reading
            {
                get { return base.Reading; }
                set
                {
                    base.Reading = value;
                    ManualResult = null;
                    TestViewModel.UpdateRangeOfResult(TestPoint, Reading);
                }
            }

            public ReadingItem(RepeatabilityTestViewModel testViewModel)
                : base(testViewModel)
            {
                // A row starts with the parent's tolerance only under a customer specification;
                // the test load is always copied.
                if (testViewModel.IsCustomerSpecification)
                    Tolerance = testViewModel.Tolerance;
                TestLoad = testViewModel.TestLoad;
            }

            public void Restore(RepeatabilityTest test)
            {
                // A row with no stored point of the same number keeps its current values.
                var point = test.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (point == null)
                    return;
                // The part of the stored point of the pass the screen runs (as left on the as-left screen).
                RestoreReadingPoint(TestViewModel.BaseViewModel.StoredOption == Options.AsLeft && point.AsLeft != null ? point.AsLeft : point.AsFound);
            }

            protected virtual void RestoreReadingPoint(RepeatabilityReading point)
            {
                ManualResult = point.ManualResult;
                // This goes through the row's own Reading setter, so the parent's range and result
                // are recomputed.
                Reading = (double)point.Reading;
            }

            public override void UpdateTolerance()
            {
                Tolerance = TestViewModel.AllowableError;
            }

            public void Save(RepeatabilityTest repeatabilityTest)
            {
                // Finds the stored point with this row's number or creates and adds one, then
                // replaces its as-found or as-left reading as a whole.
                var point = repeatabilityTest.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (point == null)
                {
                    point = new RepeatabilityReadingPosition
                    {
                        TestPoint = TestPoint,
                    };

                    repeatabilityTest.TestPoints.Add(point);

                }

                // All three values use the increment's format string, so they are stored with the
                // same precision.
                var reading = new RepeatabilityReading
                {

                    Reading = new NumberDisplay
                    {
                        Format = Increment.GetFormatString(),
                        ActualValue = Reading
                    },

                    Deviation = new NumberDisplay
                    {
                        Format = Increment.GetFormatString(),
                        ActualValue = Deviation
                    },

                    Tolerance = new NumberDisplay
                    {
                        Format = Increment.GetFormatString(),
                        ActualValue = Tolerance
                    },

                    Result = Result,
                    ManualResult = ManualResult
                };

                if (TestViewModel.BaseViewModel.StoredOption == Options.AsFound)
                    point.AsFound = reading;
                else
                    point.AsLeft = reading;

            }

            /// <summary>
            /// The range is looked up for LastLoad plus a tenth of the verification, then shifted
            /// one range down or up when RangeOffset is -1 or +1 and such a neighbour exists.
            /// Increment is a tenth of that range's verification, and Decrement a tenth of the
            /// current one.
            /// </summary>
            protected override void ResetVerification()
            {
                Verification = CurrentCertificate.Device.GetVerification(CurrentRange);

                var range = CurrentCertificate.Device.GetRange(LastLoad + (Verification * 0.1), 0d, false);
                if (RangeOffset == -1) range = range.Previous ?? range;
                if (RangeOffset == +1) range = range.Next ?? range;

                Increment = CurrentCertificate.Device.GetVerification(range) * 0.1;
                Decrement = Verification * 0.1;
            }
            #endregion

        }
    }
}
