/*
 * Runs one repeatability test at a given position on a certificate, from test load to stored
 * result. Setting the test load derives the tolerance, the Cmv value, the readability and the
 * format strings, and then rebuilds the list of allowed reading counts or resets the readings.
 * Each nested ReadingItem reports its deviation from Cmv back to the parent, which recomputes the
 * standard deviation and grades it Pass, Warn or Fail against the tolerance. Save and Restore copy
 * the test and its readings to and from the certificate, choosing the As Found or As Left fields
 * by the stored option. The parent's ResettingReadings and ValuesEntered flags tell the items
 * whether a reading change came from the user or from a reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class RepeatabilityTestViewModel : DkdBaseTestWithTestLoadViewModel
    {
        private bool _isCmvVisible;
        private IRepeatabilityCalculations _calculations;
        private IWeightUnitConversion _weightConversion;
        private double? _minimum;
        private double? _maximum;
        private double? _tolerance;
        private bool _showTestResult;
        private bool _valuesEntered;
        private Double _standardDeviation;
        private Double _testLoadReadability;
        private String _testLoadFormatString;
        private Double _increment;
        private Double _decrement;
        private string _repeatabilityFormatString;
        private string _changeoverFormatString;
        private string _standardDeviationFormatString;
        private int _numberOfReadings;
        private bool _numberOfReadingsEnabled;

        /// <summary>
        /// Assigned first in the constructor because GetTolerance, which TestLoadUpdated calls,
        /// dereferences it without a null check.
        /// </summary>
        protected TestLoad StoredTestLoad { get; private set; }

        public RepeatabilityTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position, TestLoad testLoad)
            : base(baseViewModel, position)
        {
            StoredTestLoad = testLoad;
            IsCmvVisible = CurrentCertificate.UseCmv;
            NumberOfReadingsList = new ObservableCollection<int>();
            Readings = new ObservableCollection<RepeatabilityTestViewModel.ReadingItem>();

            var testLoadValue = testLoad.Load ?? 0;
            Minimum = testLoad.Min;
            Maximum = testLoad.Max;
            IsAnnex = testLoad.IsAnnex;
            IsEuramet = testLoad.IsEuramet;
            TestLoadEnabled = !testLoad.IsLocked;
            TestLoad = testLoadValue;

            // Repeatability values are formatted at one tenth of the readability at the test load.
            RepeatabilityFormatString = (TestLoadReadability * 0.1).GetFormatString();

            NumberOfReadingsEnabled = true;

            // Only these three selected tolerance types can show a result, and only when a
            // tolerance was found. For any other type ShowTestResult keeps its default of false.
            if (CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer || CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Verification || CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
            {
                ShowTestResult = Tolerance.HasValue;
            }

            // The specification list is indexed from one by position, so position 2 reads
            // RepeatabilitySpecs[1].
            if (CurrentCertificate.Specification.ShouldUse && CurrentCertificate.Specification.RepeatabilitySpecs.Count >= position)
            {
                NumberOfReadings = CurrentCertificate.Specification.RepeatabilitySpecs[position - 1].NumberOfReadings;
            }

            // For As Left, or for a resumed As Found worksheet, the count comes from the stored
            // test and is locked so the readings match the stored test points. This needs a stored
            // test at index position - 1.
            if (BaseViewModel.StoredOption == Options.AsLeft || (CurrentCertificate.IsResumedWorksheet && BaseViewModel.StoredOption == Options.AsFound))
            {
                NumberOfReadings = CurrentCertificate.Repeatability.Tests[position - 1].Readings.Count;
                NumberOfReadingsEnabled = false;
            }

        }

        #region Properties

        public bool IsCmvVisible
        {
            get { return _isCmvVisible; }
            set
            {
                _isCmvVisible = value;
                RaisePropertyChanged(() => IsCmvVisible);
            }
        }

        public bool CmvIsValid { get; set; }
        public bool IsEuramet { get; set; }
        public bool IsAnnex { get; set; }

        public ObservableCollection<ReadingItem> Readings { get; set; }

        public ObservableCollection<Int32> NumberOfReadingsList { get; set; }

        public IRepeatabilityCalculations Calculations
        {
            // Resolved from Proxy.Current on first use and cached in the field after that.
            get { return _calculations ?? (_calculations = Proxy.Current.Get<IRepeatabilityCalculations>()); }
        }
        public IWeightUnitConversion WeightConversion
        {
            get { return _weightConversion ?? (_weightConversion = Proxy.Current.Get<IWeightUnitConversion>()); }
        }

        public double? Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                RaisePropertyChanged(() => Minimum);
            }
        }
        public double? Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                RaisePropertyChanged(() => Maximum);
            }
        }
        public double? Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                RaisePropertyChanged(() => Tolerance);
            }
        }

        public bool ShowTestResult
        {
            get { return _showTestResult; }
            set
            {
                _showTestResult = value;
                RaisePropertyChanged(() => ShowTestResult);
            }
        }

        #endregion Properties

        #region Methods

        public RepeatabilityTest GetInitializedRepeatabilityTest()
        {
            // A missing stored test load, or a tolerance type not listed here such as
            // Verification, falls to the plain RepeatabilityTest.
            switch (StoredTestLoad != null ? StoredTestLoad.AssociatedTolerance : (ToleranceType?)null)
            {
                case ToleranceType.Customer:
                    return new CustomerRepeatabilityTest();

                case ToleranceType.Manufacturer:
                    return new ManufacturerRepeatabilityTest();

                case ToleranceType.Process:
                    return new ProcessRepeatabilityTest();

                case ToleranceType.Verification:
                    return new VerificationRepeatabilityTest();

                default:
                    return new RepeatabilityTest();
            }
        }

        /// <summary>
        /// Copies the view state into a certificate test. The As Found fields are written when the
        /// stored option is AsFound, and the As Left fields for any other option.
        /// Tolerance-specific fields depend on the runtime subtype that
        /// GetInitializedRepeatabilityTest chose.
        /// </summary>
        public virtual void StoreTestValues(RepeatabilityTest test)
        {
            test.Order = Position;

            test.TestLoad = TestLoad;
            test.Cmv = Cmv;
            test.Cmv.Format = TestLoadFormatString;

            test.IsEuramet = IsEuramet;
            test.IsAnnex = IsAnnex;

            if (test is CustomerRepeatabilityTest)
            {
                var customerTest = test as CustomerRepeatabilityTest;
                customerTest.Tolerance = Tolerance ?? 0;
                customerTest.Tolerance.Format = ChangeoverFormatString;

                if (BaseViewModel.StoredOption == Options.AsFound)
                {
                    customerTest.AsFoundToleranceResult = StandardDeviationResult;
                }
                else
                {
                    customerTest.AsLeftToleranceResult = StandardDeviationResult;
                }
            }
            else if (test is ManufacturerRepeatabilityTest)
            {
                var manufacturerTest = test as ManufacturerRepeatabilityTest;
                manufacturerTest.Tolerance = Tolerance ?? 0;
                manufacturerTest.Tolerance.Format = ChangeoverFormatString;

                if (BaseViewModel.StoredOption == Options.AsFound)
                {
                    manufacturerTest.AsFoundToleranceResult = StandardDeviationResult;
                }
                else
                {
                    manufacturerTest.AsLeftToleranceResult = StandardDeviationResult;
                }
            }
            else if (test is ProcessRepeatabilityTest)
            {
                var processTest = test as ProcessRepeatabilityTest;
                var readability = CurrentCertificate.Device.GetReadability(TestLoad);
                var formatString = (readability * 0.1).GetFormatString();

                // Matches an existing ProcessTolerance by nearly equal accuracy, so repeated saves
                // update entries instead of adding duplicates.
                foreach (var accuracy in CurrentCertificate.GetRequiredWeighingAccuracies())
                {
                    var tolerance = processTest.Tolerances.FirstOrDefault(x => x.RequiredWeighingAccuracy.AlmostEqual(accuracy));

                    if (tolerance == null)
                    {
                        tolerance = new ProcessTolerance();
                        processTest.Tolerances.Add(tolerance);
                    }

                    tolerance.RequiredWeighingAccuracy = accuracy;
                    tolerance.RequiredWeighingAccuracy.Format = PRIRONOR.Certificates.Common.Utils.Extensions.GetPercentFormatString(accuracy);

                    double? processTolerance = null;
                    if (CurrentCertificate.SmallestNetWeight != null)
                    {
                        // Worked example: a smallest net weight of 10 and an accuracy of 0.001
                        // give 10 × 0.001 / 2 = 0.005.
                        processTolerance = (double)CurrentCertificate.SmallestNetWeight * accuracy / 2;
                    }

                    // A lifted comparison with null is false, so a missing value, or one below 0.4
                    // × readability, leaves tolerance.Tolerance as it was. With readability 0.01
                    // the limit is 0.004, so 0.005 is kept. With readability 0.1 the limit is
                    // 0.04, so 0.005 is not.
                    if (processTolerance >= 0.4*readability)
                    {
                        tolerance.Tolerance = processTolerance;
                    }

                    // Despite its name, this value is written to AsLeftResult as well when the
                    // option is not AsFound.
                    var asFoundResult = IndicationResult.Na;
                    if (tolerance.Tolerance != null)
                    {
                        tolerance.Tolerance.Format = formatString;
                        asFoundResult = IndicationResult.Pass;
                        // Comparison runs tolerance against the rounded standard deviation:
                        // tolerance smaller fails, almost equal gives Warn, larger passes.
                        // Without a tolerance the result stays Na.
                        var comparison = tolerance.Tolerance.ActualValue.AlmostCompare(StandardDeviationResultCompare);

                        if (comparison < 0)
                        {
                            asFoundResult = IndicationResult.Fail;
                        }
                        if (comparison == 0)
                        {
                            asFoundResult = IndicationResult.Warn;
                        }
                    }

                    if (BaseViewModel.StoredOption == Options.AsFound)
                    {
                        tolerance.AsFoundResult = asFoundResult;
                    }
                    else
                    {
                        tolerance.AsLeftResult = asFoundResult;
                    }

                }

                // This uses the unrounded standard deviation. With readability 0.01, a deviation
                // of 0.003 is below 0.004 and sets the flag.
                var rule4D = StandardDeviation < (0.4*readability);

                if (BaseViewModel.StoredOption == Options.AsFound)
                {
                    processTest.AsFoundIs4DRuleApplied = rule4D;
                }
                else
                {
                    processTest.AsLeftIs4DRuleApplied = rule4D;
                }
            }

            // The standard deviation is stored unrounded, with the format string carrying the
            // display precision.
            if (BaseViewModel.StoredOption == Options.AsFound)
            {
                test.AsFoundSd = StandardDeviation;
                test.AsFoundSd.Format = StandardDeviationFormatString;
            }
            else
            {
                test.AsLeftSd = StandardDeviation;
                test.AsLeftSd.Format = StandardDeviationFormatString;
            }

        }

        /// <summary>
        /// Finds the test by Order, or creates and adds one of the right subtype. It then writes
        /// the test values and each reading, and finally drops stored readings beyond the current
        /// count.
        /// </summary>
        public override void Save()
        {
            var repeatabilityTest = CurrentCertificate.Repeatability.Tests.FirstOrDefault(x => x.Order == Position);

            if (repeatabilityTest == null)
            {
                repeatabilityTest = GetInitializedRepeatabilityTest();
                CurrentCertificate.Repeatability.Tests.Add(repeatabilityTest);
            }

            StoreTestValues(repeatabilityTest);

            foreach (var reading in Readings)
            {
                reading.Save(repeatabilityTest);
            }

            // ToList materialises the matches first, because removing from the collection while
            // the Where query is still enumerating it would throw. If the count drops from 6 to 3,
            // test points 4 to 6 are removed.
            foreach (var staleReading in repeatabilityTest.Readings.Where(x => x.TestPoint > NumberOfReadings).ToList())
            {
                repeatabilityTest.Readings.Remove(staleReading);
            }
        }

        /// <summary>
        /// Leaves the view unchanged when no stored test has this position.
        /// </summary>
        public override void Restore()
        {
            base.Restore();
            var repeatabilityTest = CurrentCertificate.Repeatability.Tests.FirstOrDefault(x => x.Order == Position);

            if (repeatabilityTest == null)
            {
                return;
            }

            TestLoad = repeatabilityTest.TestLoad;
            // Cleared before NumberOfReadings is set so the setter applies the stored count
            // directly instead of asking the user to confirm.
            ValuesEntered = false;
            NumberOfReadings = repeatabilityTest.Readings.Count;

            foreach (var reading in Readings)
            {
                reading.Restore(repeatabilityTest);
            }
        }

        /// <summary>
        /// Readings are rebuilt only when the count actually changes. Every call, even with the
        /// same count, clears ValuesEntered.
        /// </summary>
        private void NumberOfReadingsUpdated(int value)
        {
            var oldValue = _numberOfReadings;
            _numberOfReadings = value;
            RaisePropertyChanged(() => NumberOfReadings);

            if (oldValue != _numberOfReadings)
            {
                // Clearing first makes UpdateReadings create items 1..N in order, so no items are
                // left over from a larger count.
                Readings.Clear();
                UpdateReadings();
            }

            ValuesEntered = false;
        }

        protected override void TestLoadUpdated(double value)
        {
            // The old load is captured before the base update so the two loads can be compared in
            // kilograms below.
            var old = TestLoad;

            base.TestLoadUpdated(value);

            Tolerance = GetTolerance();

            var cmv = Calculations.GetCmv(CurrentCertificate, TestLoad);
            // The TestLoadReadability setter also refreshes TestLoadFormatString, Increment and
            // Decrement.
            TestLoadReadability = CurrentCertificate.Device.GetReadability(TestLoad);

            // The comparison precision in StandardDeviationResultCompare comes from a tenth of the
            // readability, the same quantity used for the display format.
            StandardDeviationNumberDecimalDigits = (TestLoadReadability * 0.1).GetFirstDecimalCount();
            StandardDeviationFormatString = (TestLoadReadability * 0.1).GetFormatString();

            ChangeoverFormatString = Tolerance.GetValueOrDefault().GetFormatString();

            // Cmv is rounded to the readability at the test load, and readings are reset to this
            // value.
            Cmv = cmv.Cmv.RoundToNearest(TestLoadReadability);
            CmvIsValid = cmv.IsValid;

            // Cmv and CmvIsValid are plain auto properties, so their changes are announced here by
            // hand.
            RaisePropertyChanged(() => TestLoad);
            RaisePropertyChanged(() => Cmv);
            RaisePropertyChanged(() => CmvIsValid);

            // Both loads are converted from the current unit to kilograms so the 100 kg threshold
            // applies in any unit.
            var load1 = WeightConversion.Convert(value, UnitOfMeasure, WeightUnit.kg);
            var load2 = WeightConversion.Convert(old, UnitOfMeasure, WeightUnit.kg);

            // The list is rebuilt only when the load crosses 100 kg, or when no count is set yet.
            // Going from 80 kg to 120 kg rebuilds it, while 120 kg to 150 kg only resets the
            // existing readings.
            if ((load2 < 100 && load1 >= 100) || (load2 >= 100 && load1 < 100) || NumberOfReadings == 0)
            {
                UpdateNumberOfReadingsList(load1);
            }
            else
            {
                UpdateReadings();
            }

            ValuesEntered = false;
        }

        /// <summary>
        /// Below 100 kg the choices are 5 to 10 with a default of 6. At or above 100 kg they are 3
        /// to 10 with a default of 3, so exactly 100 kg uses the larger-load range.
        /// </summary>
        protected virtual void UpdateNumberOfReadingsList(double loadInKg)
        {
            NumberOfReadingsList.Clear();

            for (var i = loadInKg < 100 ? 5 : 3; i <= 10; i++)
            {
                NumberOfReadingsList.Add(i);
            }

            NumberOfReadings = loadInKg < 100 ? 6 : 3;
        }

        /// <summary>
        /// Returns a tolerance only for annex test loads. For Process it is SmallestNetWeight ×
        /// RequiredWeighingAccuracy / 2, or null if either is missing. For Customer it is the point
        /// whose load nearly equals TestLoad. For Manufacturer it is the device setting.
        /// Verification, non-annex loads and an unmatched Customer point all give null.
        /// </summary>
        public double? GetTolerance()
        {
            if (StoredTestLoad.IsAnnex)
            {
                if (StoredTestLoad.AssociatedTolerance == ToleranceType.Process)
                {
                    if (CurrentCertificate.SmallestNetWeight == null || CurrentCertificate.RequiredWeighingAccuracy == null)
                    {
                        return null;
                    }

                    return (double)CurrentCertificate.SmallestNetWeight * (double)CurrentCertificate.RequiredWeighingAccuracy / 2;
                }
                if (StoredTestLoad.AssociatedTolerance == ToleranceType.Customer)
                {
                    var customerTolerance =
                        CurrentCertificate.CustomerTolerances.RepeatabilityPoints.FirstOrDefault(x => x.TestLoad.AlmostEqual(TestLoad));

                    if (customerTolerance != null)
                    {
                        return customerTolerance.Tolerance;
                    }
                }
                if (StoredTestLoad.AssociatedTolerance == ToleranceType.Manufacturer)
                {
                    return CurrentCertificate.Device.RepeatabilitySettings.Tolerance;
                }
            }

            return null;
        }

        #endregion Methods

        #region ReadingItem


        /// <summary>
        /// A plain field with no change notification. Items set it when the user edits a reading,
        /// and the NumberOfReadings setter reads it to decide whether to ask for confirmation.
        /// </summary>
        public override bool ValuesEntered
        {
            get { return _valuesEntered; }
            set { _valuesEntered = value; }
        }

        /// <summary>
        /// True while UpdateReadings assigns readings, so ReadingItem does not treat those
        /// assignments as user input.
        /// </summary>
        public bool ResettingReadings { get; private set; }

        public double StandardDeviation
        {
            get { return _standardDeviation; }
            set
            {
                _standardDeviation = value;

                // StandardDeviationResult is derived from this value, so bindings to it are
                // notified as well.
                RaisePropertyChanged(() => StandardDeviation);
                RaisePropertyChanged(() => StandardDeviationResult);
            }
        }

        protected virtual int StandardDeviationNumberDecimalDigits { get; set; }

        /// <summary>
        /// The deviation is rounded to StandardDeviationNumberDecimalDigits before every tolerance
        /// comparison, here and in the process tolerance checks.
        /// </summary>
        protected virtual double StandardDeviationResultCompare
        {
            get { return StandardDeviation.RoundTo(StandardDeviationNumberDecimalDigits); }
        }

        /// <summary>
        /// Passes only when the tolerance exceeds the rounded standard deviation. A tolerance of
        /// 0.005 against a deviation of 0.0032 passes, and against 0.006 it fails.
        /// </summary>
        public IndicationResult StandardDeviationResult
        {
            get
            {
                // A missing tolerance counts as zero, so any standard deviation above zero fails
                // and zero gives Warn.
                var comparison = (Tolerance ?? 0).AlmostCompare(StandardDeviationResultCompare);

                if (comparison < 0)
                {
                    return IndicationResult.Fail;
                }
                if (comparison == 0)
                {
                    return IndicationResult.Warn;
                }

                return IndicationResult.Pass;
            }
        }

        /// <summary>
        /// The format string and the step sizes are updated before the readability change is
        /// announced.
        /// </summary>
        public Double TestLoadReadability
        {
            get { return _testLoadReadability; }
            set
            {
                _testLoadReadability = value;

                TestLoadFormatString = TestLoadReadability.GetFormatString();

                ReadabilityUpdated();
                RaisePropertyChanged(() => TestLoadReadability);
            }
        }

        /// <summary>
        /// Both steps are recomputed from the device at the current TestLoad, not taken from the
        /// stored readability.
        /// </summary>
        public virtual void ReadabilityUpdated()
        {
            Increment = CurrentCertificate.Device.GetReadability(TestLoad);
            Decrement = CurrentCertificate.Device.GetReadability(TestLoad);
        }

        public string TestLoadFormatString
        {
            get { return _testLoadFormatString; }
            set
            {
                _testLoadFormatString = value;
                RaisePropertyChanged(() => TestLoadFormatString);
            }
        }

        public Double Increment
        {
            get { return _increment; }
            set
            {
                _increment = value;
                RaisePropertyChanged(() => Increment);
            }
        }

        public Double Decrement
        {
            get { return _decrement; }
            set
            {
                _decrement = value;
                RaisePropertyChanged(() => Decrement);
            }
        }

        public string RepeatabilityFormatString
        {
            get { return _repeatabilityFormatString; }
            set
            {
                _repeatabilityFormatString = value;
                RaisePropertyChanged(() => RepeatabilityFormatString);
            }
        }

        public string ChangeoverFormatString
        {
            get { return _changeoverFormatString; }
            set
            {
                _changeoverFormatString = value;
                RaisePropertyChanged(() => ChangeoverFormatString);
            }
        }

        public string StandardDeviationFormatString
        {
            get { return _standardDeviationFormatString; }
            set
            {
                _standardDeviationFormatString = value;
                RaisePropertyChanged(() => StandardDeviationFormatString);
            }
        }

        /// <summary>
        /// An auto property without notification. TestLoadUpdated raises its change itself.
        /// </summary>
        public double Cmv { get; set; }

        public int NumberOfReadings
        {
            get { return _numberOfReadings; }
            set
            {
                if (ValuesEntered)
                {
                    // Once the user has entered readings, a change must be confirmed. Confirming
                    // applies the new count, and cancelling re-raises the property so the bound
                    // control shows the old count again.
                    ScreenEventManager.RaiseVerifyChange(Translations["VerifyNumberOfReadingsChange"], () => NumberOfReadingsUpdated(value), () => RaisePropertyChanged(() => NumberOfReadings), true);
                    return;
                }

                NumberOfReadingsUpdated(value);
            }
        }

        public bool NumberOfReadingsEnabled
        {
            // The stored flag is combined with IsEditingEnabled, but only changes to the stored
            // flag raise a notification.
            get { return _numberOfReadingsEnabled && IsEditingEnabled; }
            set
            {
                _numberOfReadingsEnabled = value;
                RaisePropertyChanged(() => NumberOfReadingsEnabled);
            }
        }

        /// <summary>
        /// Reuses items by test point, creates any that are missing, and resets each one to Cmv
        /// with Updated cleared. Items beyond NumberOfReadings are not removed here. The standard
        /// deviation is recomputed once at the end, not for each item.
        /// </summary>
        protected virtual void UpdateReadings()
        {
            ResettingReadings = true;

            for (int i = 0; i < NumberOfReadings; i++)
            {
                var readingItem = Readings.FirstOrDefault(x => x.TestPoint == i + 1);

                if (readingItem == null)
                {
                    readingItem = new ReadingItem(this, UpdateStandardDeviation)
                    {
                        TestPoint = i + 1,
                    };
                    Readings.Add(readingItem);
                    readingItem.AttachToParent();
                }

                readingItem.Reading = Cmv;
                readingItem.Updated = false;
            }

            UpdateStandardDeviation();
            ResetFocus();

            ResettingReadings = false;
        }

        protected virtual void UpdateStandardDeviation()
        {
            // Deviations are each reading minus Cmv, so resetting every reading to Cmv gives a set
            // of zero deviations.
            StandardDeviation = Calculations.GetStandardDeviation(Readings.Select(x => x.Deviation).ToList());
        }

        /// <summary>
        /// Exposes the reading items to base validation as a new list on each access.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get { return Readings.ToList<BaseValidatingViewModel>(); }
        }

        /// <summary>
        /// While no reading other than point 1 has been edited by the user, the first reading is
        /// copied into all the others. Their Warned flag is set when point 1 has already warned, so
        /// the 5% message is not shown again for each copied value.
        /// </summary>
        private void FirstReadingUpdated(double value)
        {
            var oldValue = false;
            // UpdateReadings adds items in ascending test point order, so point 1 is visited first
            // and oldValue is known before the other items are reached.
            if (Readings.All(x => x.TestPoint == 1 || !x.Updated))
            {
                foreach (var reading in Readings)
                {
                    if (reading.TestPoint == 1)
                    {
                        oldValue = reading.Warned;
                    }
                    else
                    {
                        if (oldValue)
                        {
                            reading.Warned = true;
                        }

                        reading.Reading = value;
                        reading.Updated = false;
                    }
                }
            }
        }

        public class ReadingItem : DkdWeighingReadingViewModel<RepeatabilityTestViewModel>
        {
            #region CTOR

            readonly RepeatabilityTestViewModel _model;
            /// <summary>
            /// This callback is the parent's UpdateStandardDeviation, so any reading change
            /// recomputes the deviation across all items.
            /// </summary>
            readonly Action _valueChanged;

            public ReadingItem(RepeatabilityTestViewModel model, Action valueChanged)
                : base(model)
            {
                _model = model;
                _valueChanged = valueChanged;
            }

            #endregion CTOR

            #region Properties

            public bool IsEnabled
            {
                get
                {
                    return TestViewModel.IsReadingEnabled;
                }
            }

            public int TestPoint { get; set; }

            public bool Updated { get; set; }

            /// <summary>
            /// The Deviation refresh and the standard deviation update run even during resets. Only
            /// the user-input bookkeeping is skipped while the parent is resetting.
            /// </summary>
            protected override void ReadingUpdated(double load, double tare = 0)
            {
                base.ReadingUpdated(load, tare);

                if (!_model.ResettingReadings)
                {
                    _model.ValuesEntered = true;
                    // Point 1 is propagated before this item is marked Updated, so the parent
                    // check still sees only earlier user edits.
                    if (TestPoint == 1)
                    {
                        _model.FirstReadingUpdated(load);
                    }
                    Updated = true;
                }
                RefreshDeviation();
            }

            public virtual void RefreshDeviation()
            {
                RaisePropertyChanged(() => Deviation);
                _valueChanged();
            }

            public bool Warned { get; set; }

            /// <summary>
            /// Warns once per item when the reading differs from Cmv by more than 5% of Cmv. With
            /// Cmv 200, a reading of 211 differs by 11, which is above 10, so the message is shown.
            /// The value is accepted either way.
            /// </summary>
            protected override bool ShouldUpdateReading(double value)
            {
                if (!Warned && (Math.Abs(_model.Cmv - (double)value) > (_model.Cmv * 0.05)))
                {
                    ScreenEventManager.RaiseMessage(Translations["ReadingWithin5Percent"]);
                    Warned = true;
                }

                return true;
            }

            public String UnitOfMeasure
            {
                get { return _model.UnitOfMeasure; }
            }

            /// <summary>
            /// Worked example: a reading of 200.02 against Cmv 200.00 gives 0.02.
            /// </summary>
            public double Deviation
            {
                get { return Reading - _model.Cmv; }
            }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Builds a new point on each save, carrying the item's format string.
            /// </summary>
            protected virtual RepeatabilityReadingPoint GetReadingPoint()
            {
                var readingPoint = new RepeatabilityReadingPoint();
                readingPoint.Value = Reading;
                readingPoint.Value.Format = FormatString;
                return readingPoint;
            }

            /// <summary>
            /// Finds or adds the stored reading with the same test point, then replaces its As
            /// Found or As Left point according to the stored option.
            /// </summary>
            public void Save(RepeatabilityTest repeatabilityTest)
            {
                var readingItem = repeatabilityTest.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (readingItem == null)
                {
                    readingItem = new RepeatabilityReading
                    {
                        TestPoint = TestPoint,
                    };
                    repeatabilityTest.Readings.Add(readingItem);
                }

                var readingPoint = GetReadingPoint();

                if (TestViewModel.BaseViewModel.StoredOption == Options.AsFound)
                {
                    readingItem.AsFound = readingPoint;
                }
                else
                {
                    readingItem.AsLeft = readingPoint;
                }
            }

            /// <summary>
            /// A test point with no stored reading keeps its current value.
            /// </summary>
            public void Restore(RepeatabilityTest test)
            {
                var repeatabilityReading = test.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (repeatabilityReading == null)
                {
                    return;
                }

                RestoreReadingPoint(TestViewModel.BaseViewModel.StoredOption == Options.AsFound ? repeatabilityReading.AsFound : repeatabilityReading.AsLeft);
            }

            protected virtual void RestoreReadingPoint(RepeatabilityReadingPoint point)
            {
                Reading = point.Value;
            }

            #endregion Methods
        }

        #endregion Readings Item
    }
}
