/*
 * Drives one error-of-indication test screen: builds one ReadingItem row per supplied TestLoad,
 * optionally adds a trailing zero-load row, and copies rows to and from the certificate test whose
 * Order equals Position. Each row recomputes Cmv, readability, tolerance and its starting reading
 * whenever its TestLoad is set, and its error is Reading minus Cmv, judged against that tolerance.
 * Save and Restore match stored readings to rows by TestPoint and write or read AsFound or AsLeft
 * depending on BaseViewModel.StoredOption. For process-annex tests, Save also rolls per-reading
 * tolerance verdicts up into one summary per required weighing accuracy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels.Tests
{
    /// <summary>
    /// Position, inherited from the base, identifies which stored ErrorOfIndication test this
    /// screen owns; Save and Restore look it up by Order.
    /// </summary>
    public class ErrorOfIndicationTestViewModel : DkdBaseTestWithTestLoadViewModel
    {
        #region Declarations

        private IErrorOfIndicationCalculations _calculations;
        private ITechnicianInfo _techInfo;
        private bool _isCmvVisible;
        private double _readability;
        private string _formatString;
        private bool _isTareVisible;
        /// <summary>
        /// True when a trailing zero-load row is wanted; its setter adds or removes that row at
        /// once.
        /// </summary>
        private bool _enableSecondZero;
        /// <summary>
        /// Whether the user may toggle the trailing zero row; the getter further requires
        /// IsEditingEnabled.
        /// </summary>
        private bool _isSecondZeroEnabled;
        private double? _tolerance;
        private bool _showTestResult;
        private DelegateCommand<double?> _updateSelectedTestLoadCommand;
        /// <summary>
        /// One entry per row, in row order; ResetReadings reads it, so it must be set before the
        /// first reset.
        /// </summary>
        protected IList<TestLoad> Loads { get; set; }

        #endregion

        #region ctor

        public ErrorOfIndicationTestViewModel(BaseTestRunViewModel <IDkdCertificate> baseViewModel, int position, IList<TestLoad> loads)
            : base(baseViewModel, position)
        {
            IsCmvVisible = CurrentCertificate.UseCmv;
            Loads = loads;
            // Readings must exist before EnableSecondZero is assigned below, because its setter
            // calls ToggleSecondZero, which reads and may add to Readings.
            Readings = new ObservableCollection<ReadingItem>();

            // Test loads are fixed while storing as-left values; rows combine this with their own
            // lock flag in TestLoadCanChange.
            TestLoadEnabled = BaseViewModel.StoredOption != Options.AsLeft;
            IsSecondZeroEnabled = true;

            // Set before ResetReadings so each row copies it when its TestLoad is assigned; it is
            // true only for the customer annex and only when at least one load carries a
            // tolerance.
            ShowTestResult = CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer && loads.Any(x => x.Tolerance != null);

            //Second Zero Reading
            switch (TechInfo.SecondZeroPointReading)
            {
                // The technician setting decides the zero row: None leaves it off but toggleable,
                // First forces it on and locks the toggle, Second forces it off and locks the
                // toggle. A row added here on the still-empty list is discarded by the Clear in
                // ResetReadings.
                case SecondZeroPoint.None:
                    IsSecondZeroEnabled = true;
                    break;
                case SecondZeroPoint.First:
                    EnableSecondZero = true;
                    IsSecondZeroEnabled = false;
                    break;
                case SecondZeroPoint.Second:
                    EnableSecondZero = false;
                    IsSecondZeroEnabled = false;
                    break;
            }

            //Second Zero Reading
            if ((BaseViewModel.StoredOption == Options.AsLeft) ||
                (CurrentCertificate.IsResumedWorksheet && BaseViewModel.StoredOption == Options.AsFound))
            {
                // Flattens the readings of every stored test in order and takes the TestLoad of
                // the last one, or null when nothing is stored yet.
                var lastReadingPointReading = CurrentCertificate.ErrorOfIndication.Tests.SelectMany(t => t.Readings.Select(x => x.TestLoad)).LastOrDefault();
                // For as-left, or a resumed as-found, the zero row follows the stored data: on
                // only if the last stored load is approximately 0.
                EnableSecondZero = lastReadingPointReading != null && lastReadingPointReading.ActualValue.AlmostEqual(0); ;
                IsSecondZeroEnabled = false;
            }

            // Builds the rows from Loads and appends the zero row if EnableSecondZero is true by
            // now.
            ResetReadings();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Both services are resolved through Proxy.Current on first access and cached in their
        /// fields.
        /// </summary>
        public IErrorOfIndicationCalculations Calculations => _calculations ?? (_calculations = Proxy.Current.Get<IErrorOfIndicationCalculations>());
        public ITechnicianInfo TechInfo => _techInfo ?? (_techInfo = Proxy.Current.Get<ITechnicianInfo>());

        public bool IsCmvVisible
        {
            get { return _isCmvVisible; }
            set
            {
                _isCmvVisible = value;
                RaisePropertyChanged(() => IsCmvVisible);
            }
        }

        public ObservableCollection<ReadingItem> Readings { get; set; }

        public double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaisePropertyChanged(() => Readability);
            }
        }

        public string FormatString
        {
            get { return _formatString; }
            set
            {
                _formatString = value;
                RaisePropertyChanged(() => FormatString);
            }
        }

        public bool IsTareVisible
        {
            get { return _isTareVisible; }
            set
            {
                _isTareVisible = value;
                RaisePropertyChanged(() => IsTareVisible);
            }
        }

        public bool EnableSecondZero
        {
            get { return _enableSecondZero; }
            set
            {
                _enableSecondZero = value;
                RaisePropertyChanged(() => EnableSecondZero);
                // Runs on every assignment; repeating the same value is harmless because
                // ToggleSecondZero first checks whether the last row already has load 0.
                ToggleSecondZero();
            }
        }
        public bool IsSecondZeroEnabled
        {
            get { return _isSecondZeroEnabled && IsEditingEnabled; }
            set
            {
                _isSecondZeroEnabled = value;
                RaisePropertyChanged(() => IsSecondZeroEnabled);
            }
        }

        public virtual double MaximumErrorOfIndication
        {
            get
            {
                // Largest absolute error across all rows, the zero row included; errors 0.02 and
                // -0.05 give 0.05, and no rows give 0.
                return Readings != null && Readings.Count > 0 ? Readings.Max(x => Math.Abs(x.ErrorOfIndication)) : 0;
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

        public override List<BaseValidatingViewModel> Children
        {
            // Exposes the rows to the base class as child view models.
            get { return Readings.ToList<BaseValidatingViewModel>(); }
        }

        public override bool IsValid
        {
            // The screen is valid only when the base checks pass and every row is valid.
            get { return base.IsValid && Readings.All(x => x.IsValid); }
        }

        public DelegateCommand<double?> UpdateSelectedTestLoadCommand
        {
            get
            {
                // The command is created once and cached; a null input is passed on as load 0.
                return _updateSelectedTestLoadCommand =
                    _updateSelectedTestLoadCommand ??
                    new DelegateCommand<double?>(testLoadInput =>
                    {
                        if (testLoadInput != null)
                        {
                            TestLoadUpdated((double)testLoadInput);
                        }
                        else
                        {
                            TestLoadUpdated(0);
                        }
                    });
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Attaches the row before returning it; virtual so a derived screen can supply its own row
        /// type.
        /// </summary>
        protected virtual ReadingItem GetReading(TestLoad load)
        {
            var item = new ReadingItem(this, load);
            item.AttachToParent();
            return item;
        }
        //Shift second zero reading
        public void ToggleSecondZero()
        {
            var lastReading = Readings.LastOrDefault();
            if (EnableSecondZero)
            {
                if (lastReading == null || !lastReading.TestLoad.AlmostEqual(0))
                {
                    // With no TestLoad source, this row gets no tolerance and is stored as a plain
                    // reading. The initializer sets TestLoad before Reading, so Reading = 0
                    // overrides the Cmv-based value that the TestLoad setter writes.
                    var newReading = new ReadingItem(this, null)
                     {
                         TestLoadCanChange = false,
                         TestPoint = Readings.Count + 1,
                         UnitOfMeasure = UnitOfMeasure,
                         TestLoad = 0,
                         Reading = 0
                     };
                    Readings.Add(newReading);
                    // Attached after being added, whereas rows from GetReading are attached before
                    // being added.
                    newReading.AttachToParent();
                }
            }
            else
            {
                if (lastReading != null && lastReading.TestLoad.AlmostEqual(0))
                {
                    Readings.Remove(lastReading);
                }
            }
        }

        /// <summary>
        /// Discards every row and any reading entered so far, then rebuilds the rows from Loads.
        /// </summary>
        public void ResetReadings()
        {
            Readings.Clear();
            for (int i = 0; i < Loads.Count; i++)
            {
                var load = Loads[i];
                var reading = GetReading(load);
                Readings.Add(reading);
                // TestPoint is 1-based by list position and is the key Save and Restore use to
                // match stored readings.
                reading.TestPoint = i + 1;
                reading.TestLoadCanChange = !load.IsLocked;
                reading.UnitOfMeasure = UnitOfMeasure;
                reading.Min = load.Min;
                reading.Max = load.Max;
                reading.IsEuramet = load.IsEuramet;
                reading.IsAnnex = load.IsAnnex;
                reading.DisplayResult = load.IsAnnex;
                // Tare is set before TestLoad because the TestLoad setter reads Tare to compute
                // readability, increment and decrement.
                reading.Tare = load.Tare;
                // A null load becomes 0; this assignment triggers the row's full recomputation.
                reading.TestLoad = load.Load ?? 0;
            }
            // Appends a zero row unless the last configured load is already approximately 0.
            if (EnableSecondZero && !Readings.Last().TestLoad.AlmostEqual(0))
            {
                var reading = GetReading(null);
                reading.TestLoadCanChange = false;
                reading.TestPoint = Readings.Count + 1;
                reading.UnitOfMeasure = UnitOfMeasure;
                reading.TestLoad = 0;
                reading.Reading = 0;
                Readings.Add(reading);
            }
            // The tare column is shown as soon as any row has a tare value.
            IsTareVisible = Readings.Any(x => x.Tare != null);
        }

        /// <summary>
        /// Finds or creates the stored test for this Position, then writes test values, trims
        /// surplus stored readings, saves each row, and finally builds the summary.
        /// </summary>
        public override void Save()
        {
            var test =
                CurrentCertificate.ErrorOfIndication.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
            {
                // The stored test type follows the certificate's tolerance annex, so process tests
                // get the Tolerances list used by StoreSummaryValues.
                test = GetInitializedEccentricityTest();
                CurrentCertificate.ErrorOfIndication.Tests.Add(test);
            }
            StoreTestValues(test);

            // Removes stored readings past the last row when this screen now has fewer rows, for
            // example after the closing zero was turned off. Without this, the stale trailing
            // reading would stay in the certificate, because items are matched by TestPoint and
            // nothing else removes it.
            if (Readings.Count < test.Readings.Count)
            {
                foreach (var stale in test.Readings.Where(x => x.TestPoint > Readings.Count).ToList())
                {
                    test.Readings.Remove(stale);
                }
            }
            foreach (var item in Readings)
            {
                item.Save(test);
            }
            // Runs after the rows are saved so the summary sees the tolerance verdicts just stored
            // on each reading.
            StoreSummaryValues(test);
        }

        /// <summary>
        /// Does nothing when no test is stored for this Position; rows with no stored counterpart
        /// keep their built state.
        /// </summary>
        public override void Restore()
        {
            base.Restore();
            var test =
                CurrentCertificate.ErrorOfIndication.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
            {
                return;
            }
            foreach (var item in Readings)
            {
                item.Restore(test);
            }
            // Compares loads with exact equality. Rows 0, 50, 100, 0 give two zero loads and turn
            // the zero row on, and the setter then adds nothing because the last row is already 0.
            EnableSecondZero = Readings.Count(r => r.TestLoad == 0) > 1;
        }

        /// <summary>
        /// Returns a process test for the process annex and a plain test for every other annex.
        /// </summary>
        public virtual ErrorOfIndicationTest GetInitializedEccentricityTest()
        {
            return CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Process
                       ? new ProcessErrorOfIndicationTest()
                       : new ErrorOfIndicationTest();
        }

        /// <summary>
        /// Virtual hook; the base stores only Order, which lets Save and Restore find this test
        /// again.
        /// </summary>
        public virtual void StoreTestValues(ErrorOfIndicationTest test)
        {
            test.Order = Position;
        }

        /// <summary>
        /// Non-process tests are left unchanged.
        /// </summary>
        public void StoreSummaryValues(ErrorOfIndicationTest test)
        {
            //Summary for process readings
            if (test is ProcessErrorOfIndicationTest)
            {
                var processTest = test as ProcessErrorOfIndicationTest;

                // Collects the per-accuracy tolerances of annex readings and groups them by
                // required weighing accuracy in ascending order, giving one summary entry per
                // accuracy.
                foreach (var accuracy in
                    processTest.Readings.Where(x => x.IsAnnex)
                        .Select(x => x as ProcessErrorOfIndicationReading)
                        .SelectMany(x => x.Tolerances)
                        .GroupBy(x => x.RequiredWeighingAccuracy)
                        .OrderBy(x => x.Key.Actual).ToList())
                {
                    // Existing summaries are matched with AlmostEqual, so saving again updates an
                    // entry instead of adding a duplicate.
                    var result =
                        processTest.Tolerances.FirstOrDefault(x => x.RequiredWeighingAccuracy.AlmostEqual(accuracy.Key));
                    if (result == null)
                    {
                        result = new ProcessToleranceSummary()
                                     {
                                         RequiredWeighingAccuracy = accuracy.Key
                                     };
                        processTest.Tolerances.Add(result);
                    }
                    // Per accuracy, any reading without a verdict (Na) makes the summary Na. Otherwise
                    // the result is Pass unless some reading failed, so a Warn (on the limit) counts as Pass here.
                    if (BaseViewModel.StoredOption == Options.AsFound)
                    {
                        result.AsFoundResult =
                            accuracy.Any(x => x.AsFoundResult == IndicationResult.Na)
                                ? IndicationResult.Na
                                : accuracy.All(x => x.AsFoundResult != IndicationResult.Fail)
                                      ? IndicationResult.Pass
                                      : IndicationResult.Fail;
                    }
                    else
                    {
                        result.AsLeftResult =
                           accuracy.Any(x => x.AsLeftResult == IndicationResult.Na)
                               ? IndicationResult.Na
                               : accuracy.All(x => x.AsLeftResult != IndicationResult.Fail)
                                     ? IndicationResult.Pass
                                     : IndicationResult.Fail;
                    }
                }
            }
        }

        #endregion
        #region Nested type: ReadingItem

        /// <summary>
        /// One table row. It keeps the TestLoad definition it was built from, which is null for the
        /// zero row.
        /// </summary>
        public class ReadingItem : DkdWeighingReadingViewModel<ErrorOfIndicationTestViewModel>
        {
            /// <summary>
            /// When null, GetTolerance, GetInitializedReading and GetReadingPoint fall back to
            /// their default cases.
            /// </summary>
            private readonly TestLoad _load;
            private double? _tare;
            private double _testLoad;
            private double _testLoadReadability;
            private string _testLoadFormatString;
            private double _testLoadIncrement;
            private double _testLoadDecrement;
            private double _cmv;
            private bool _testLoadCanChange;
            private bool _showTestResult;
            private double? _tolerance;
            private bool _displayResult;

            public ReadingItem(ErrorOfIndicationTestViewModel model, TestLoad load)
                : base(model)
            {
                _load = load;
            }

            #region Properties

            /// <summary>
            /// Follows the parent's reading-enabled state rather than keeping its own.
            /// </summary>
            public bool IsEnabled
            {
                get { return TestViewModel.IsReadingEnabled; }
            }
            public int TestPoint { get; set; }
            public double? Tare
            {
                get { return _tare; }
                set
                {
                    _tare = value;
                    RaisePropertyChanged(() => Tare);
                }
            }
            /// <summary>
            /// Setting the load recomputes the whole row. Tolerance comes first, then Cmv and its
            /// validity from the calculations service, then readability at the Cmv load together
            /// with the readability one step above and one step below. Cmv is rounded to that
            /// readability, and the reading is restarted at Cmv.
            /// </summary>
            public double TestLoad
            {
                get { return _testLoad; }
                set
                {
                    _testLoad = value;
                    Tolerance = GetTolerance();
                    var cmvResult = TestViewModel.Calculations.GetCmv(TestViewModel.CurrentCertificate, _testLoad);
                    CmvIsValid = cmvResult.IsValid;
                    TestLoadReadability = CurrentCertificate.Device.GetReadability(cmvResult.Load, Tare ?? 0);
                    TestLoadIncrement = CurrentCertificate.Device.GetReadability(cmvResult.Load + TestLoadReadability, Tare ?? 0);
                    TestLoadDecrement = CurrentCertificate.Device.GetReadability(cmvResult.Load - TestLoadReadability, Tare ?? 0);
                    Cmv = cmvResult.Cmv.RoundToNearest(TestLoadReadability);
                    // Any reading already entered is replaced whenever the load changes.
                    Reading = Cmv;
                    // Called explicitly so the error, result and absolute-error displays refresh
                    // with the new Cmv.
                    ReadingUpdated(Cmv, Tare ?? 0);
                    // Uses the parent's flag as it is when the load is set, so it must be set on
                    // the parent first.
                    ShowTestResult = Tolerance != null && TestViewModel.ShowTestResult;
                    RaisePropertyChanged(() => TestLoad);
                    RaisePropertyChanged(() => ErrorOfIndication); //Recalculate our error of indication
                    TestLoadUpdated();
                }
            }
            /// <summary>
            /// Hook that runs after every TestLoad recomputation.
            /// </summary>
            protected virtual void TestLoadUpdated(){}
            public double TestLoadReadability
            {
                get { return _testLoadReadability; }
                set
                {
                    _testLoadReadability = value;
                    RaisePropertyChanged(() => TestLoadReadability);
                    // The display format always follows the current readability.
                    TestLoadFormatString = TestLoadReadability.GetFormatString();
                }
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
            public double TestLoadIncrement
            {
                get { return _testLoadIncrement; }
                set
                {
                    _testLoadIncrement = value;
                    RaisePropertyChanged(() => TestLoadIncrement);
                }
            }
            public double TestLoadDecrement
            {
                get { return _testLoadDecrement; }
                set
                {
                    _testLoadDecrement = value;
                    RaisePropertyChanged(() => TestLoadDecrement);
                }
            }

            /// <summary>
            /// Only annex loads get a tolerance. Process uses TestLoad times the certificate's
            /// required accuracy divided by 2, for example 200 × 0.001 / 2 = 0.1. Customer uses the
            /// load's own tolerance, and Manufacturer uses the device's linearity tolerance. Any
            /// other case, including the zero row, returns null.
            /// </summary>
            public double? GetTolerance()
            {
                if (_load != null && _load.IsAnnex)
                {
                    if (_load.AssociatedTolerance == ToleranceType.Process)
                    {
                        return ((TestLoad * (double)CurrentCertificate.RequiredWeighingAccuracy) / 2.0);
                    }
                    if (_load.AssociatedTolerance == ToleranceType.Customer)
                    {
                        return _load.Tolerance;
                    }
                    if (_load.AssociatedTolerance == ToleranceType.Manufacturer)
                    {
                        return CurrentCertificate.Device.LinearitySettings.Tolerance;
                    }
                }
                return null;
            }
            public bool IsEuramet { get; set; }
            public bool IsAnnex { get; set; }
            public double? Min { get; set; }
            public double? Max { get; set; }
            public bool CmvIsValid { get; set; }
            public double Cmv
            {
                get { return _cmv; }
                set
                {
                    _cmv = value;
                    RaisePropertyChanged(() => Cmv);
                }
            }
            /// <summary>
            /// Once set, it stays set for this row, so the 5 percent warning appears at most once.
            /// </summary>
            public bool Warned { get; set; }
            protected override bool ShouldUpdateReading(double value)
            {
                // With Cmv 100, an entry of 106 differs by 6, which exceeds 5, so the message is
                // shown once. A Cmv of approximately 0 skips the check, and the value is accepted
                // either way.
                if (!Warned && !Cmv.AlmostEqual(0) && Math.Abs(Cmv - value) > (Cmv * .05))
                {
                    //show warning, then resume
                    ScreenEventManager.RaiseMessage(Translations["ReadingWithin5Percent"]);
                    Warned = true;
                }
                return true;
            }
            protected override void ReadingUpdated(double load, double tare = 0)
            {
                // The base call runs first so the error properties raised afterwards read the
                // updated reading.
                base.ReadingUpdated(load, tare);
                RefreshErrorOfIndication();
            }
            protected virtual void RefreshErrorOfIndication()
            {
                RaisePropertyChanged(() => ErrorOfIndication);
                RaisePropertyChanged(() => ErrorOfIndicationResult);
                RaisePropertyChanged(() => AbsErrorOfIndication);
            }
            /// <summary>
            /// Reading minus Cmv; a reading of 100.02 against a Cmv of 100.00 gives 0.02.
            /// </summary>
            public virtual double ErrorOfIndication
            {
                get { return Reading - Cmv; }
            }
            public double AbsErrorOfIndication
            {
                get { return Math.Abs(ErrorOfIndication); }
            }
            public string UnitOfMeasure { get; set; }
            public bool TestLoadCanChange
            {
                // Editable only if the row's own flag and the parent's TestLoadEnabled are both
                // true, so as-left locks every row.
                get { return _testLoadCanChange && TestViewModel.TestLoadEnabled; }
                set
                {
                    _testLoadCanChange = value;
                    RaisePropertyChanged(() => TestLoadCanChange);
                }
            }
            public IndicationResult ErrorOfIndicationResult
            {
                get
                {
                    // A missing tolerance counts as 0. Any non-zero error then compares as Fail,
                    // and a zero error as Warn. Warn means the error equals the tolerance within
                    // AlmostCompare's margin.
                    var result = Tolerance.GetValueOrDefault().AlmostCompare(AbsErrorOfIndication);
                    // With tolerance 0.1, an absolute error of 0.05 gives Pass and 0.12 gives
                    // Fail.
                    if (result < 0)
                    {
                        return IndicationResult.Fail;
                    }
                    if (result == 0)
                    {
                        return IndicationResult.Warn;
                    }
                    return IndicationResult.Pass;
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
            public double? Tolerance
            {
                get { return _tolerance; }
                set
                {
                    _tolerance = value;
                    RaisePropertyChanged(() => Tolerance);
                }
            }
            public bool DisplayResult
            {
                get { return _displayResult; }
                set
                {
                    _displayResult = value;
                    RaisePropertyChanged(() => DisplayResult);
                }
            }
            #endregion

            #region Methods

            /// <summary>
            /// Chooses the stored reading subclass from the load's tolerance type, falling back to
            /// the base type for the zero row and for other types. It is only called when no stored
            /// reading has this TestPoint, so an existing reading keeps its type.
            /// </summary>
            protected ErrorOfIndicationReading GetInitializedReading()
            {
                ErrorOfIndicationReading reading;
                if (_load != null && _load.AssociatedTolerance == ToleranceType.Customer)
                {
                    reading = new CustomerErrorOfIndicationReading();
                }
                else if (_load != null && _load.AssociatedTolerance == ToleranceType.Manufacturer)
                {
                    reading = new ManufacturerErrorOfIndicationReading();
                }
                else if (_load != null && _load.AssociatedTolerance == ToleranceType.Process)
                {
                    reading = new ProcessErrorOfIndicationReading();
                }
                else if (_load != null && _load.AssociatedTolerance == ToleranceType.Verification)
                {
                    reading = new VerificationErrorOfIndicationReading();
                }
                else
                {
                    reading = new ErrorOfIndicationReading();
                }
                return reading;
            }

            /// <summary>
            /// Load and Cmv are stored rounded to the parent's Readability, and Cmv is formatted
            /// with this row's own readability format.
            /// </summary>
            protected virtual void StoreReadingValues(ErrorOfIndicationReading reading)
            {
                reading.TestPoint = TestPoint;
                reading.Tare = Tare;
                reading.TestLoad = TestLoad.RoundToNearest(Readability);
                reading.Cmv = Cmv.RoundToNearest(Readability);
                reading.Cmv.Format = TestLoadFormatString;
                reading.IsEuramet = IsEuramet;
                reading.IsAnnex = IsAnnex;
                if (reading is CustomerErrorOfIndicationReading)
                {
                    var r = reading as CustomerErrorOfIndicationReading;
                    ((CustomerErrorOfIndicationReading)reading).Tolerance = Tolerance ?? 0;
                    r.Tolerance.Format = FormatString;
                }
                else if (reading is ProcessErrorOfIndicationReading)
                {
                    // Process tolerances are computed only for loads of at least 1% of maximum
                    // capacity, for example 6 or more when the capacity is 600. Lighter loads keep
                    // whatever Tolerances the reading already holds.
                    if (TestLoad >= CurrentCertificate.Device.GetMaxCapacity(RangeOption.None) * 0.01)
                    {
                        var r = reading as ProcessErrorOfIndicationReading;
                        var format = CurrentCertificate.Device.GetReadability(RangeOption.None).GetFormatString();
                        // One entry per required accuracy, updated in place when an entry matches
                        // by AlmostEqual.
                        foreach (var accuracy in CurrentCertificate.GetRequiredWeighingAccuracies())
                        {
                            var result = r.Tolerances.FirstOrDefault(x=>x.RequiredWeighingAccuracy.AlmostEqual(accuracy));
                            if (result == null)
                            {
                                result = new ProcessTolerance();
                                r.Tolerances.Add(result);
                            }
                            result.RequiredWeighingAccuracy = accuracy;
                            result.RequiredWeighingAccuracy.Format = accuracy.GetPercentFormatString();
                            // For example, load 200 with accuracy 0.001 gives a tolerance of 0.1,
                            // which is then compared with the absolute error as in
                            // ErrorOfIndicationResult.
                            result.Tolerance = (TestLoad * accuracy) / 2;
                            result.Tolerance.Format = format;
                            var pr = IndicationResult.Pass;
                            var compare = result.Tolerance.ActualValue.AlmostCompare(AbsErrorOfIndication);
                            if (compare < 0)
                            {
                                pr = IndicationResult.Fail;
                            }
                            if (compare == 0)
                            {
                                pr = IndicationResult.Warn;
                            }
                            //less than readability
                            if (result.Tolerance < Readability)
                            {
                                pr = IndicationResult.Na;
                            }
                            if (TestViewModel.BaseViewModel.StoredOption == Options.AsFound)
                            {
                                result.AsFoundResult = pr;
                            }
                            else
                            {
                                result.AsLeftResult = pr;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// A customer point also stores the Pass, Warn or Fail verdict. Value and deviation use
            /// the parent's FormatString.
            /// </summary>
            protected virtual ErrorOfIndicationReadingPoint GetReadingPoint()
            {
                ErrorOfIndicationReadingPoint point;
                if (_load != null && _load.AssociatedTolerance == ToleranceType.Customer)
                {
                    point = new CustomerErrorOfIndicationReadingPoint();
                    ((CustomerErrorOfIndicationReadingPoint)point).ToleranceResult = ErrorOfIndicationResult;
                }
                else
                {
                    point = new ErrorOfIndicationReadingPoint();
                }
                point.Value = Reading;
                point.Deviation = ErrorOfIndication;
                point.Value.Format = FormatString;
                point.Deviation.Format = FormatString;
                return point;
            }

            /// <summary>
            /// Matches the stored reading by TestPoint and creates one only if none exists. Only
            /// the current phase's point is replaced, so the other phase's point is kept.
            /// </summary>
            public virtual void Save(ErrorOfIndicationTest test)
            {
                var reading = test.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (reading == null)
                {
                    reading = GetInitializedReading();
                    test.Readings.Add(reading);
                }
                StoreReadingValues(reading);
                if (TestViewModel.BaseViewModel.StoredOption == Options.AsFound)
                {
                    reading.AsFound = GetReadingPoint();
                }
                else
                {
                    reading.AsLeft = GetReadingPoint();
                }
            }

            public virtual void Restore(ErrorOfIndicationTest test)
            {
                var reading = test.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (reading == null)
                {
                    return;
                }
                // Tare is restored before TestLoad because the TestLoad setter reads it. That
                // setter resets Reading to Cmv, and the stored point's value then overwrites it.
                Tare = reading.Tare;
                TestLoad = reading.TestLoad;
                RestoreReadingPoint(TestViewModel.BaseViewModel.StoredOption == Options.AsFound
                                        ? reading.AsFound
                                        : reading.AsLeft);
            }

            protected virtual void RestoreReadingPoint(ErrorOfIndicationReadingPoint point)
            {
                Reading = point.Value; //Use property setter to update reading result and color
            }

            #endregion
        }

        #endregion
    }
}
