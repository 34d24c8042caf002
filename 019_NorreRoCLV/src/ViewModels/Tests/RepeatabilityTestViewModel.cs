using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ISFS.WPF.Core.DataModels;
using NorreRo.CLV.Models;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using Castle.Core;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Expression = System.Linq.Expressions.Expression;

namespace NorreRo.CLV.ViewModels.Tests
{
    public class RepeatabilityTestViewModel : CLVTestLoadBaseTestViewModel
    {
        #region Fields

        /// <summary>
        /// Set only at the end of the constructor. Until then the TestLoad setter also writes the
        /// backing field directly, which is what lets the constructor clear it to null.
        /// </summary>
        private readonly bool isInitialized;
        private double _rangeOfResult;
        private double? _testLoad;
        private bool _testLoadEnabled;
        private int _testPoints;
        private double _tolerance;
        private double _verification;
        private string _rangeOfResultsFormatString;

        #endregion

        #region Constructors

        //The testpoints passed in is whatever the users desired # of test points are
        public RepeatabilityTestViewModel(BaseTestRunViewModel<ICLVCertificate> baseViewModel, int position, int testPoints) : base(baseViewModel, position)
        {
            Readings = new ObservableCollection<RepeatabilityReadingItem>();
            var spec = base.BaseViewModel.CurrentCertificate.Specification;

            // first load in the Specification prefered test information
            Tolerance = ((spec.ShouldUse && spec.RepeatabilityTolerance != null) ? spec.RepeatabilityTolerance.Value : 0);

            //if we are using the spec data then use the test load from the cert, otherwise use the default.
            var testLoad = (spec.ShouldUse && spec.RepeatabilityTestLoad != null) ? spec.RepeatabilityTestLoad.Value : 0;


            //Check to make sure that the current cert's option is pass and inspection data is present
            if (CurrentCertificate.CurrentOption == Options.AsFound && CurrentCertificate.InspectionData.UseInspectionData)
            {

                //if its true, then we set the test load to be the inspection data's test load
                testLoad = CurrentCertificate.InspectionData.RepeatabilityTestLoad;

                //Set the number of test points here by overriding the default setup
                testPoints = CurrentCertificate.InspectionData.NumberOfRepeatabilityTestPoints;
            }
            //Determine if its a non vehicle device
            if (!IsVehicleDevice)
            {
                //then set the reading range here appropriately
                ReadingRange = CurrentCertificate.Device.GetRange(testLoad);
            }

            //Set test load equal to our test load that we calculated above
            TestLoad = testLoad;

            //Set the test points to be whichever value is passed
            _testPoints = testPoints;

            // This runs once _testPoints is set, so this is the first call that actually builds
            // the reading rows.
            UpdateReadings();
            // In the Adjust option a previously saved test load overrides the specification and
            // inspection values.
            if (CurrentCertificate.CurrentOption == Options.AsLeft && CurrentCertificate.Repeatability.Test != null && CurrentCertificate.Repeatability.Test.TestLoad != null)
                TestLoad = CurrentCertificate.Repeatability.Test.TestLoad;

            //if we are moving between Options, and we have no value then clear values
            if ((!CurrentCertificate.Device.IsVehicleDevice &&
                    CurrentCertificate.CurrentOption == Options.AsFound) &&
                (!CurrentCertificate.Specification.ShouldUse) &&
                (!CurrentCertificate.InspectionData.UseInspectionData))
                TestLoad = null;

            // The load can be edited only in the Pass option. The getter also requires
            // IsEditingEnabled.
            TestLoadEnabled = CurrentCertificate.CurrentOption == Options.AsFound;
            isInitialized = true;
        }

        #endregion

        #region Properties

        public Boolean UseDisplayNumberAsEntered => true;

        /// <summary>
        /// As-left changes need an as-found run that was not skipped and an option performed other
        /// than Fail.
        /// </summary>
        public Boolean AlllowAsLeftChanges => AsFoundPerformed && !CurrentCertificate.SkipAsFoundRepeatability && CurrentCertificate.OptionsPerformed != UniqueOption.AsFoundOnly;

        public string RangeOfResultsFormatString
        {
            get { return _rangeOfResultsFormatString; }
            set
            {
                _rangeOfResultsFormatString = value;
                RaisePropertyChanged(() => RangeOfResultsFormatString);
            }
        }

        public int MinTestPoints => CurrentCertificate.MinRepeatabilityTestPoints;

        public string VerificationFormatString => Verification.GetFormatString();

        public int MaxTestPoints => CurrentCertificate.MaxRepeatabilityTestPoints;

        public bool TestLoadEnabled
        {
            get { return _testLoadEnabled && IsEditingEnabled; }
            set
            {
                _testLoadEnabled = value;
                RaisePropertyChanged(() => TestLoadEnabled);
            }
        }

        //Start - Custom Print Properties

        public string IndicationReadingLabel => CurrentCertificate.Device.IsVehicleDevice ? Translations["Reading"] : Translations["Indication"];

        public string DeviationErrorLabel => CurrentCertificate.Device.IsVehicleDevice ? Translations["Deviation"] : Translations["Error"];

        public string TestLoadWeightAppliedLabel => CurrentCertificate.Device.IsVehicleDevice ? Translations["TestLoad"] : Translations["WeightApplied"];

        public string NumberOfPoints => CurrentCertificate.Device.IsVehicleDevice ? Translations["NumberOfTestPoints"]: Translations["NumberOfRepeated"];

        public string MPETolerance => CurrentCertificate.Device.IsVehicleDevice ? Translations["Tolerance"]: Translations["MPE"];

        //End - Custom Print Properties

        public override double MaxCapacity =>
            //The max capacity is doubled
            CurrentCertificate.Device.GetMaxCapacity(RangeOption.CoarsestRange)*2;

        public double RangeOfResult
        {
            get { return _rangeOfResult; }
            set
            {
                _rangeOfResult = value;
                RangeOfResultsFormatString = CurrentCertificate.Device.GetVerification(RangeOption.FinestRange).GetFormatString();
                RaisePropertyChanged(() => RangeOfResult);
                RaisePropertyChanged(() => Result);
                // The test fails if the overall spread fails or if any single reading fails, so a
                // small spread does not hide a bad reading.
                RepeatabilityFailed = Result == IndicationResult.Fail || Readings.Any(x => x.Result == IndicationResult.Fail);
                if (RepeatabilityFailed)
                {
                    AddError("RepeatabilityFailed");
                }
                else
                {
                    RemoveMessage("RepeatabilityFailed");
                }
                RaisePropertyChanged(() => RepeatabilityFailed);
                ValidateProperty(() => RepeatabilityFailed);
            }
        }

        public IndicationResult Result
        {
            get
            {
                //If the rangeOfResult is equal to the rangeOfResultTolerance
                if (Math.Abs(RangeOfResult).AlmostCompare(RangeOfResultTolerance) == 0)
                    //Edge case
                    return IndicationResult.Warn;

                //If the rangeOfResult is greater than the rangeOfResultTolerance
                if (Math.Abs(RangeOfResult).AlmostCompare(RangeOfResultTolerance) > 0)
                    //Fail
                    return IndicationResult.Fail;

                //Pass
                return IndicationResult.Pass;
            }
        }

        public ObservableCollection<RepeatabilityReadingItem> Readings { get; set; }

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
                _tolerance = value;
                UpdateReadings();
                RaisePropertyChanged(() => Tolerance);
            }
        }

        public bool ValuesEntered { get; set; }


        public double? TestLoad
        {
            get { return _testLoad; }
            // After construction a null value changes nothing: the field keeps its last value and
            // no update runs. A value with readings already entered on a non-vehicle device waits
            // for the user to confirm the change before it is applied.
            set
            {
                //If we are currently initializing then set test load equal to the passed in value
                if (!isInitialized)
                    _testLoad = value;
                //If a value is given
                if (value.HasValue)
                {
                    //If we have entered in our values and its NOT a vehicle device 
                    if (ValuesEntered && !CurrentCertificate.Device.IsVehicleDevice)
                        //Then we ask to verify the change before updating
                        ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyTestLoadChange"], () => TestLoadUpdated(value.Value));
                    else
                    //else we have not entered in any readings or it is a vehicle device and we can simply update our changes
                    TestLoadUpdated(value.Value);
                }

            }
        }

        public bool IsVehicleDevice => CurrentCertificate.Device.IsVehicleDevice;

        public override double Verification
        {
            get { return _verification; }
            set
            {
                _verification = value;
                RaisePropertyChanged(() => Verification);
            }
        }

        public override List<BaseValidatingViewModel> Children
        {
            get { return Readings.ToList<BaseValidatingViewModel>(); }
        }
        #endregion

        #region Methods

        public void UpdateRangeOfResult()
        {
            // With no readings the previous RangeOfResult is kept. For example, readings 10.01,
            // 9.99 and 10.00 give a range of 10.01 - 9.99 = 0.02.
            if (Readings.Count > 0)
            {
                RangeOfResult = Readings.Max(x => x.Reading) - Readings.Min(x => x.Reading);
            }
            RaisePropertyChanged(() => Result);
        }

        protected sealed override void UpdateReadings()
        {
            // This also returns while TestPoints is still 0, which happens in the constructor when
            // Tolerance is assigned before _testPoints. A count above MaxTestPoints is ignored
            // entirely instead of being capped.
            if (TestPoints > MaxTestPoints || TestPoints < 1)
                return;

            // Readings are trimmed from the end, so the earlier entries keep what the user typed.
            while (Readings.Count > TestPoints)
            {
                Readings.RemoveAt(TestPoints);
            }

            foreach (var reading in Readings)
            {
                if (!reading.Tolerance.AlmostEqual(Tolerance))
                    reading.Tolerance = Tolerance;

                if (TestLoad.HasValue)
                    if (!reading.TestLoad.AlmostEqual(TestLoad))
                        reading.TestLoad = TestLoad.Value;
            }

            while (TestPoints > Readings.Count)
            {
                // Test points are numbered from 1 upward. Save and Restore match readings to
                // stored positions by this number.
                var testPoint = Readings.Count + 1;
                Readings.Add(new RepeatabilityReadingItem(this)
                {
                    TestPoint = testPoint
                });
            }

            ResetFocus();
        }

        private void TestLoadUpdated(double testLoad)
        {
            // The raw load must be stored first, because the verification lookup reads
            // TestLoad.Value. The stored load is then snapped to that verification step, while
            // LastLoad, the range, the readability and the tolerances below still use the
            // unrounded argument.
            _testLoad = testLoad;
            Verification = CurrentCertificate.Device.GetVerification(TestLoad.Value);
            _testLoad = TestLoad.Value.RoundToNearest(Verification);
            LastLoad = testLoad;
            ReadingRange = CurrentCertificate.Device.GetRange(testLoad);
            RaisePropertyChanged(() => TestLoad);
            Readability = CurrentCertificate.Device.GetReadability(testLoad);
            var useAcceptanceTolerance = CurrentCertificate.UseAcceptanceTolerance;

            if (IsVehicleDevice)
                Tolerance = CurrentCertificate.GetTolerence(testLoad, useAcceptanceTolerance);
            else
            {
                Tolerance = CurrentCertificate.GetNonVehicleTolerance(testLoad, useAcceptanceTolerance);
                ResetVerificationTestLoad();
            }

            // This tolerance is fetched without the acceptance flag, so it can differ from
            // Tolerance. Result compares the spread against this value, not against Tolerance.
            RangeOfResultTolerance = CurrentCertificate.GetNonVehicleTolerance(testLoad);

            UpdateReadings();

            // Cleared last, so a later test load change only asks for confirmation once a new
            // reading differs from the load.
            ValuesEntered = false;
        }

        //The save method sets the skip test conditions to true or false for other tests.
        public override void Save()
        {
            //Set how many test points were used here
            CurrentCertificate.Repeatability.TestPoints = TestPoints;
            //If the current certificate's option is set to pass, or if it is fail and the option performed is not a pass, then we will set the as found attributes
            if ((CurrentCertificate.CurrentOption == Options.AsFound || (CurrentCertificate.CurrentOption == Options.None && CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly)))
            {
                // The Pass or Fail-without-prior-Pass condition matches the as-found branch of
                // RepeatabilityReadingItem.Save. Keep the two in step so that the skip flags and
                // the readings go to the same side.
                CurrentCertificate.SkipAsFoundTests = Result == IndicationResult.Fail || Readings.Any(x => x.Result == IndicationResult.Fail);
                //Set all relevant values to SkipAsFoundTests
                CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundErrorOfIndicationStrain = CurrentCertificate.SkipAsFoundDeviceConfiguration = CurrentCertificate.SkipAsFoundTests;
            }
            //Otherwise we will do the same logic but set it to SkipAsLeftTests
            else
            {
                CurrentCertificate.SkipAsLeftTests = Result == IndicationResult.Fail || Readings.Any(x => x.Result == IndicationResult.Fail);
                //Set all relevant values to SkipAsLeftTests
                CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftErrorOfIndicationStrain = CurrentCertificate.SkipAsLeftDeviceConfiguration = CurrentCertificate.SkipAsLeftTests;
            }
            //Get the repeatability test here
            var testModel = CurrentCertificate.Repeatability.Test;
            //Set all values
            testModel.TestLoad = TestLoad;
            // The range of result is stored only for Pass or Adjust. In the Fail option no range
            // is written, although the readings still are.
            testModel.Tolerance = Tolerance;
            testModel.RangeOfResultTolerance = RangeOfResultTolerance;
            //If we're in pass, then save it to asFound
            if (CurrentCertificate.CurrentOption == Options.AsFound)
                testModel.AsFoundRangeOfResult = new NumberDisplay(RangeOfResult, RangeOfResultsFormatString);
            //Otherwise if adjusted, set it to asLeft
            else if (CurrentCertificate.CurrentOption == Options.AsLeft)
            {
                testModel.AsLeftRangeOfResult = new NumberDisplay(RangeOfResult, RangeOfResultsFormatString);
                testModel.ToleranceAsLeft = Tolerance;
            }

            // Stored positions past the count are dropped, so the verdict and a restore keep to it.
            testModel.TestPoints.RemoveAll(x => x.TestPoint > TestPoints);
            //Save the readings
            Readings.ForEach(x => x.Save(testModel));
        }

        /// <summary>
        /// Failing always skips the as-left tests. The as-found tests are skipped too only while
        /// the Pass option is current.
        /// </summary>
        public override void FailScreen()
        {
            //When we skip the left section we also need to skip all other tests - we can only skip tests that conform to what we selected
            CurrentCertificate.SkipAsLeftTests = true;

            //Either asLeftTests or asLeftStrainLoad will do the same thing since both check to see which is used to skip the tests respectively
            CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftErrorOfIndicationStrain = CurrentCertificate.SkipAsLeftDeviceConfiguration = CurrentCertificate.SkipAsLeftTests;
            //If we're on the pass screen then we should also set the as found skips to true (since this is a failed test)
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.SkipAsFoundTests = true;

                CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundErrorOfIndicationStrain = CurrentCertificate.SkipAsFoundDeviceConfiguration = CurrentCertificate.SkipAsFoundTests;
            }
        }

        public override void Restore()
        {
            base.Restore();
            var test = CurrentCertificate.Repeatability.Test;
            if (test == null)
                return;
            // Assigning TestLoad runs the full load update, which resets the tolerances and the
            // readings, before the count and the readings are restored.
            TestLoad = test.TestLoad;
            // The count is taken from the saved positions, so it can exceed MaxTestPoints. In that
            // case UpdateReadings leaves the readings unchanged.
            TestPoints = test.TestPoints.Count;
            foreach (var readingViewModel in Readings)
                readingViewModel.Restore(test);
        }

        #endregion

        #region Repeatability Test Item View Model
        public bool RepeatabilityFailed { get; set; }
        //The view model inside of a view model
        public class RepeatabilityReadingItem : CLVNonVehicleWeighingReadingViewModel<RepeatabilityTestViewModel>
        {
            //Constructor
            public RepeatabilityReadingItem(RepeatabilityTestViewModel testViewModel) : base(testViewModel)
            {
                // A new row copies the parent's tolerance and its test load, if one is set, so it
                // matches the rows already present.
                Tolerance = testViewModel.Tolerance;
                if (testViewModel.TestLoad.HasValue)
                    TestLoad = testViewModel.TestLoad.Value;
            }
            //Set the tolerance from the certificate - since it doesn't use an acceptance tolerance
            protected override void UpdateTolerance()
            {
                // This uses the certificate tolerance without the acceptance flag, unlike the
                // parent's vehicle or non-vehicle tolerance.
                Tolerance = CurrentCertificate.GetTolerence(TestLoad);
            }

            //We can update the reading through this method here
            public override double Reading
            {
                get { return base.Reading; }
                set
                {
                    base.Reading = value;
                    // A reading equal to the test load does not count as entered, so it never
                    // triggers the confirmation for a load change.
                    if (!value.AlmostEqual(TestLoad))
                        TestViewModel.ValuesEntered = true;
                    // Every reading edit recalculates the spread and the pass or fail state of the
                    // whole test.
                    TestViewModel.UpdateRangeOfResult();
                }
            }

            //Restore the reading from the saved test
            public void Restore(RepeatabilityTest test)
            {
                //Get the first test point whose TestPoint is equal to ours, otherwise null
                var readingPosition = test.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);

                //Check if the reading position is null
                if (readingPosition == null)
                    return;
                //Otherwise we can assign the reading value of the screen's pass (as left on the as-left screen, once saved), else the as found reading
                Reading = (TestViewModel.BaseViewModel.StoredOption == Options.AsLeft && readingPosition.AsLeft != null ? readingPosition.AsLeft : readingPosition.AsFound).Reading;
            }

            //Return the format string for the increment
            public string FormatString => Increment.GetFormatString();

            //Save our data
            public void Save(RepeatabilityTest repeatabilityTest)
            {
                //Check if any of the test points are equal to test point, if so assign it to readingPosition
                var readingPosition = repeatabilityTest.TestPoints.FirstOrDefault(
                    x =>
                        x.TestPoint == TestPoint);
                //Check if readingPosition contains information, if not lets create a new one and save it
                if (readingPosition == null)
                {
                    //Create a new readingPosition
                    readingPosition = new RepeatabilityReadingPosition {TestPoint = TestPoint};
                    //Add it to the list of test points.
                    repeatabilityTest.TestPoints.Add(readingPosition);
                }
                //Create a new reading
                var reading = new RepeatabilityReading();
                //Set the readings
                reading.Reading = new NumberDisplay(Reading, FormatString);
                //Set the deviation
                reading.Deviation = Deviation;
                //Set the tolerance
                reading.Tolerance = Tolerance;
                //Set the result
                reading.Result = Result;
                //If the current certificate's option is set to pass, or if it is fail and the option performed is not a pass, then save it as found
                if (CurrentCertificate.CurrentOption == Options.AsFound || (CurrentCertificate.CurrentOption == Options.None && CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly))
                    readingPosition.AsFound = reading;
                else
                    readingPosition.AsLeft = reading;

            }
        }
        #endregion
    }
}
