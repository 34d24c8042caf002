/*
 * Drives one temperature test of a certificate worksheet. The outer view model decides how many
 * reading rows exist and seeds each row's test point from the device's required temperatures, the
 * specification's test points or, when resuming the as-left pass, the stored readings. It writes
 * the rows back to the certificate's TemperatureTest whose Order matches its Position. Each nested
 * ReadingItem turns its test point into a reference value (Ctv) through the selected thermometer's
 * details, resets both readings to it, and grades the as-found and as-left deviations against a
 * tolerance chosen by the certificate's tolerance annex. Changing NumberOfReadings rebuilds all
 * rows, so values entered in them are lost.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels.Tests
{
    /// <summary>
    /// One test at a 1-based Position among the certificate's temperature tests; Position - 1
    /// indexes both the specification's TemperatureSpecs and the stored Tests lists.
    /// </summary>
    public class TemperatureTestViewModel : DkdBaseTestViewModel
    {
        /// <summary>
        /// One entry per device target temperature, in device order; row i takes entry i, and that
        /// row's test point is then locked.
        /// </summary>
        private readonly List<RequiredTemperature> _requiredTemperatures;
        private ITemperatureCalculations _calculations;
        /// <summary>
        /// Row count; its setter rebuilds Readings whenever the value changes.
        /// </summary>
        private int _numberOfReadings;
        private bool _performAsFound;
        private bool _performAsLeft;
        private bool _numberOfReadingsEnabled;
        /// <summary>
        /// Backing field of TestPointEnabled.
        /// </summary>
        private bool _testLoadEnabled;
        private bool _showTestResult;
        private string _unitOfMeasure;

        /// <summary>
        /// Works out the row count from several sources, each later one overriding the earlier
        /// ones: 2 by default, then the device's temperature count, then the specification's test
        /// point count for this position, then the stored reading count when resuming the as-left
        /// pass. For example, a device with 3 temperatures and a specification with 5 test points
        /// gives 5 rows, while the count list offers only 3 and 4.
        /// </summary>
        public TemperatureTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            NumberOfReadingsList = new ObservableCollection<int>();
            Readings = new ObservableCollection<ReadingItem>();
            _requiredTemperatures = new List<RequiredTemperature>();

            // lowerBound is the smallest row count offered in NumberOfReadingsList.
            var lowerBound = 1;
            var upperbound = 2;
            if (CurrentCertificate.Device.Temperatures != null && CurrentCertificate.Device.Temperatures.Count > 0)
            {
                // With device temperatures the count is fixed to them, both as the smallest choice
                // and as the default.
                lowerBound = upperbound = CurrentCertificate.Device.Temperatures.Count;
                for (var ctr = 0; ctr < lowerBound; ctr++)
                {
                    _requiredTemperatures.Add(new RequiredTemperature
                    {
                        Temperature = CurrentCertificate.Device.Temperatures[ctr].TargetTemp,
                        ToleranceAbove = CurrentCertificate.Device.Temperatures[ctr].ToleranceAbove,
                        ToleranceBelow = CurrentCertificate.Device.Temperatures[ctr].ToleranceBelow,
                    });
                }
            }
            // Results show for a customer tolerance, and for a manufacturer tolerance only when
            // the device supplies per-temperature tolerances.
            if ((CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer && _requiredTemperatures.Count > 0) ||
                CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer)
            {
                ShowTestResult = true;
            }

            // Offers counts from lowerBound up to 4; a device with more than four temperatures
            // leaves the list empty.
            for (var ctr = lowerBound; ctr <= 4; ctr++)
            {
                NumberOfReadingsList.Add(ctr);
            }
            // The guard keeps Position - 1 inside TemperatureSpecs.
            if (CurrentCertificate.Specification.ShouldUse && CurrentCertificate.Specification.TemperatureSpecs.Count >= position)
            {
                upperbound = CurrentCertificate.Specification.TemperatureSpecs[position - 1].TemperatureTestPoints.Count;
            }

            PerformAsFound = true;
            PerformAsLeft = true;
            NumberOfReadingsEnabled = true;
            TestPointEnabled = true;
            UnitOfMeasure = "°C";
            // When the as-left pass is resumed, the stored test at this position sets the row
            // count and which passes are on; Tests[position - 1] must exist here.
            if (BaseViewModel.StoredOption == Options.AsLeft)
            {
                var temperatureTest = CurrentCertificate.Temperature.Tests[position - 1];
                NumberOfReadingsEnabled = true;
                upperbound = temperatureTest.Readings.Count;
                PerformAsFound = temperatureTest.OptionsPerformed != UniqueOption.AsLeftOnly;
                PerformAsLeft = temperatureTest.OptionsPerformed != UniqueOption.AsFoundOnly;
            }
            // _numberOfReadings starts at 0, so the setter already rebuilds the rows for any
            // nonzero count. The direct call below also builds them when the count stays 0, and
            // rebuilds them a second time otherwise.
            NumberOfReadings = upperbound;
            UpdateNumberOfReadings();

            // Re-picks each row's tolerance by the side of Ctv its as-found reading lies on,
            // overriding any tolerance loaded from stored points. A reading equal to Ctv takes
            // ToleranceBelow.
            if (CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
            {
                Readings.ForEach(x => x.Tolerance = (x.AsFoundReading > x.Ctv) ? x.ToleranceAbove : x.ToleranceBelow);
            }
        }

        public bool IsCustomTolerance
        {
            get { return CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer; } 
        }

        /// <summary>
        /// Finds or creates the test whose Order equals Position and records which passes ran:
        /// as-found only, as-left only, or otherwise both, which also covers neither flag being
        /// set. Each row then writes its own reading.
        /// </summary>
        public override void Save()
        {
            var temperatureTest = CurrentCertificate.Temperature.Tests.FirstOrDefault(x => x.Order == Position);
            if (temperatureTest == null)
            {
                temperatureTest = new TemperatureTest { Order = Position };
                CurrentCertificate.Temperature.Tests.Add(temperatureTest);
            }

            temperatureTest.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
            if (PerformAsFound && !PerformAsLeft)
            {
                temperatureTest.OptionsPerformed = UniqueOption.AsFoundOnly;
            }
            else if (!PerformAsFound && PerformAsLeft)
            {
                temperatureTest.OptionsPerformed = UniqueOption.AsLeftOnly;
            }

            foreach (var readingItem in Readings)
            {
                readingItem.Save(temperatureTest);
            }
        }

        public override void Restore()
        {
            base.Restore();
            var temperatureTest = CurrentCertificate.Temperature.Tests.FirstOrDefault(x => x.Order == Position);
            if (temperatureTest == null)
            {
                return;
            }

            // A differing count rebuilds fresh rows. An equal count keeps the current rows, which
            // their own Restore then overwrites.
            NumberOfReadings = temperatureTest.Readings.Count;
            // The passes chosen for the test, as Save stores them.
            PerformAsFound = temperatureTest.OptionsPerformed != UniqueOption.AsLeftOnly;
            PerformAsLeft = temperatureTest.OptionsPerformed != UniqueOption.AsFoundOnly;
            // Each row finds its stored reading by Position; rows without one keep their values.
            foreach (var readingItem in Readings)
            {
                readingItem.Restore(temperatureTest);
            }
        }

        public ObservableCollection<ReadingItem> Readings { get; set; }

        public ObservableCollection<int> NumberOfReadingsList { get; set; }

        /// <summary>
        /// Resolved from Proxy.Current on first use and cached. Every row's TestPoint setter calls
        /// it, so it is needed as soon as the first row is built.
        /// </summary>
        public ITemperatureCalculations Calculations
        {
            get { return _calculations ?? (_calculations = Proxy.Current.Get<ITemperatureCalculations>()); }
        }

        /// <summary>
        /// The change notification is raised even for the same value, but only a different count
        /// rebuilds the rows and discards entered readings.
        /// </summary>
        public int NumberOfReadings
        {
            get { return _numberOfReadings; }
            set
            {
                var oldValue = _numberOfReadings;
                _numberOfReadings = value;
                RaisePropertyChanged(() => NumberOfReadings);
                if (oldValue != _numberOfReadings)
                {
                    UpdateNumberOfReadings();
                }
            }
        }

        public bool PerformAsFound
        {
            get { return _performAsFound; }
            // Raises both flags because rows read them together. It then refreshes every row's
            // enabled and result flags and resets focus.
            set
            {
                _performAsFound = value;
                RaisePropertyChanged(() => PerformAsFound);
                RaisePropertyChanged(() => PerformAsLeft);
                UpdateAsFoundAsLeftDisplay();
            }
        }

        public bool PerformAsLeft
        {
            get { return _performAsLeft; }
            // Mirrors PerformAsFound: raises both flags and refreshes every row.
            set
            {
                _performAsLeft = value;
                RaisePropertyChanged(() => PerformAsLeft);
                RaisePropertyChanged(() => PerformAsFound);
                UpdateAsFoundAsLeftDisplay();
            }
        }

        private void UpdateAsFoundAsLeftDisplay()
        {
            if (Readings != null)
            {
                foreach (var reading in Readings)
                {
                    reading.UpdateAsFoundAsLeftDisplay();
                }
            }

            ResetFocus();
        }

        /// <summary>
        /// True only when the flag is set and the base view model allows editing.
        /// </summary>
        public bool NumberOfReadingsEnabled
        {
            get { return _numberOfReadingsEnabled && IsEditingEnabled; }
            set
            {
                _numberOfReadingsEnabled = value;
                RaisePropertyChanged(() => NumberOfReadingsEnabled);
            }
        }

        /// <summary>
        /// Combined with IsEditingEnabled like NumberOfReadingsEnabled; rows copy it at build time,
        /// so a later change does not reach existing rows.
        /// </summary>
        public bool TestPointEnabled
        {
            get { return _testLoadEnabled && IsEditingEnabled; }
            set
            {
                _testLoadEnabled = value;
                RaisePropertyChanged(() => TestPointEnabled);
            }
        }

        /// <summary>
        /// Set only in the constructor here; rows consult it in their own ShowTestResult.
        /// </summary>
        public bool ShowTestResult
        {
            get { return _showTestResult; }
            set
            {
                _showTestResult = value;
                RaisePropertyChanged(() => ShowTestResult);
            }
        }

        /// <summary>
        /// The column appears only for manufacturer tolerances, whose per-row tolerance depends on
        /// which side of Ctv the reading lies.
        /// </summary>
        public bool ShowToleranceColumn
        {
            get { return ShowTestResult && CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer; }
        }

        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set
            {
                _unitOfMeasure = value;
                RaisePropertyChanged(() => UnitOfMeasure);
            }
        }

        /// <summary>
        /// Rebuilds the rows from scratch in three passes, each later pass overriding the test
        /// point of the earlier ones: device required temperatures, then specification test points,
        /// then stored as-left readings. Setting TestPoint resets both readings to the new Ctv, so
        /// stored readings must be applied after it.
        /// </summary>
        private void UpdateNumberOfReadings()
        {
            Readings.Clear();
            for (var ctr = 0; ctr < NumberOfReadings; ctr++)
            {
                // Rows past the device temperature count get no required temperature and keep the
                // default test point of 50.
                var temp = (ctr < _requiredTemperatures.Count) ? _requiredTemperatures[ctr] : null;
                // Only rows without a required temperature let the test point be edited.
                var newReadingItem = new ReadingItem(this, temp)
                    { Position = ctr + 1, TestPointEnabled = TestPointEnabled && (temp == null) };

                Readings.Add(newReadingItem);
                newReadingItem.AttachToParent();
            }
            if (CurrentCertificate.Specification.ShouldUse && CurrentCertificate.Specification.TemperatureSpecs.Count >= Position)
            {
                // Test points beyond the row count are skipped; with 5 test points and 3 rows only
                // the first 3 apply.
                for (var ctr = 0; ctr < CurrentCertificate.Specification.TemperatureSpecs[Position - 1].TemperatureTestPoints.Count; ctr++)
                {
                    if (ctr < Readings.Count)
                    {
                        var nominalTest = CurrentCertificate.Specification.TemperatureSpecs[Position - 1].TemperatureTestPoints[ctr];
                        Readings[ctr].TestPoint = nominalTest;
                    }
                }
            }
            if (BaseViewModel.StoredOption == Options.AsLeft)
            {
                // Stored readings are matched by index here, whereas the rows' Restore matches
                // them by Position.
                for (var ctr = 0; ctr < CurrentCertificate.Temperature.Tests[Position - 1].Readings.Count; ctr++)
                {
                    if (ctr < Readings.Count)
                    {
                        var reading = CurrentCertificate.Temperature.Tests[Position - 1].Readings[ctr];

                        Readings[ctr].TestPoint = (double)reading.TemperatureValue;
                        // A pass that was not stored falls back to the test temperature, not to
                        // Ctv.
                        Readings[ctr].AsFoundReading = (double)(reading.AsFound == null ? reading.TemperatureValue : reading.AsFound.Value);
                        Readings[ctr].AsLeftReading = (double)(reading.AsLeft == null ? reading.TemperatureValue : reading.AsLeft.Value);
                        // The row's tolerance is the as-found one when it was stored, otherwise the
                        // as-left one (the as-left point stores its own side's). Points that carry no
                        // tolerance leave the existing value.
                        var tolerance = (reading.AsFound ?? reading.AsLeft) as IHasTolerance;
                        if (tolerance != null)
                        {
                            Readings[ctr].Tolerance = (double?)tolerance.Tolerance;
                        }
                    }
                }
            }
            ResetFocus();
        }

        /// <summary>
        /// Hands the rows to base validation as a new list on each call.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get { return Readings.ToList<BaseValidatingViewModel>(); }
        }

        /// <summary>
        /// A device's target temperature with its tolerances above and below, passed to the row at
        /// the same index.
        /// </summary>
        public class RequiredTemperature
        {
            public double Temperature { get; set; }
            public double ToleranceAbove { get; set; }
            public double ToleranceBelow { get; set; }
        }

        /// <summary>
        /// One row: holds its test point, Ctv, both readings and tolerances, and grades each
        /// deviation.
        /// </summary>
        public class ReadingItem : BaseReadingViewModel<TemperatureTestViewModel, IDkdCertificate>
        {
            /// <summary>
            /// Parent used for the certificate, the shared calculations and the unit of measure.
            /// </summary>
            private readonly TemperatureTestViewModel _model;
            private bool _testPointEnabled;
            private double _asFoundReading;
            private double _asLeftReading;
            private string _formatString;
            private double _testPoint;
            private double _ctv;
            private double? _toleranceAbove;
            private double? _toleranceBelow;
            private double _readability;
            private double _testPointMinimum;
            private double _testPointMaximum;
            private double _minimum;
            private double _maximum;

            /// <summary>
            /// Defaults are readability 1 with its format string, a test point range of 50 to 160
            /// and a reading range of -10 to 310. Under a manufacturer tolerance, the first
            /// TestPoint assignment sets Tolerance to ToleranceBelow, still null at that point,
            /// because the reading then equals Ctv.
            /// </summary>
            public ReadingItem(TemperatureTestViewModel model, RequiredTemperature temp)
                : base(model)
            {
                _model = model;
                TestPointEnabled = true;
                Readability = 1;
                FormatString = Readability.GetFormatString();
                TestPointMinimum = 50;
                TestPointMaximum = 160;
                Minimum = -10;
                Maximum = 310;

                TestPoint = 50;
                if (temp != null)
                {
                    // The tolerances come first, so the test point's reset readings pick their side.
                    ToleranceAbove = temp.ToleranceAbove;
                    ToleranceBelow = temp.ToleranceBelow;
                    TestPoint = temp.Temperature;
                }
            }

            /// <summary>
            /// 1-based row number; it is the key against the stored readings' TestPoint.
            /// </summary>
            public int Position { get; set; }

            public bool IsEnabled 
            {
                get { return TestViewModel.IsReadingEnabled; }
            }

            public bool TestPointEnabled
            {
                get
                {
                    return _testPointEnabled;
                }
                set
                {
                    _testPointEnabled = value;
                    RaisePropertyChanged(() => TestPointEnabled);
                }
            }

            /// <summary>
            /// Editable only when readings are enabled and the as-found pass is on; AsLeftEnabled
            /// follows the same rule for the as-left pass.
            /// </summary>
            public bool AsFoundEnabled
            {
                get { return TestViewModel.IsReadingEnabled && TestViewModel.PerformAsFound; }
            }

            public bool AsLeftEnabled
            {
                get { return TestViewModel.IsReadingEnabled && TestViewModel.PerformAsLeft; }
            }

            /// <summary>
            /// Called by the parent whenever a pass flag changes.
            /// </summary>
            public void UpdateAsFoundAsLeftDisplay()
            {
                RaisePropertyChanged(() => AsFoundEnabled);
                RaisePropertyChanged(() => AsLeftEnabled);
                RaisePropertyChanged(() => ShowAsFoundTestResult);
                RaisePropertyChanged(() => ShowAsLeftTestResult);
            }

            public double AsFoundReading
            {
                get
                {
                    return _asFoundReading;
                }
                // Unlike AsLeftReading, this setter changes the shared Tolerance; the as-left side
                // gets its own tolerance through AsLeftTolerance.
                set
                {
                    _asFoundReading = value;
                    // A manufacturer's tolerance is the one of the side of the reference value the reading lies on.
                    if (_model.BaseViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
                        Tolerance = (_asFoundReading > Ctv) ? ToleranceAbove : ToleranceBelow;
                    RaisePropertyChanged(() => AsFoundReading);
                    RaisePropertyChanged(() => AsFoundDeviation);
                    RaisePropertyChanged(() => Tolerance);
                    RaisePropertyChanged(() => AsFoundDeviationResult);
                }
            }

            public double AsLeftReading
            {
                get
                {
                    return _asLeftReading;
                }
                set
                {
                    _asLeftReading = value;
                    RaisePropertyChanged(() => AsLeftReading);
                    RaisePropertyChanged(() => AsLeftDeviation);
                    RaisePropertyChanged(() => Tolerance);
                    RaisePropertyChanged(() => AsLeftDeviationResult);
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

            public double TestPoint
            {
                get
                {
                    return _testPoint;
                }
                // Maps the test point to a reference value through the selected thermometer's
                // details, pairing nominal and conventional actuals by index, and rounds it by
                // Readability. Both readings are then reset to it, so entered readings are lost
                // and both deviations become 0.
                set
                {
                    _testPoint = value;
                    var actuals = _model.BaseViewModel.CurrentCertificate.SelectedThermometer.Details.Select(x => x.Nominal.ActualValue).ToList();
                    var conventionals = _model.BaseViewModel.CurrentCertificate.SelectedThermometer.Details.Select(x => x.Conventional.Actual).ToList();
                    Ctv = _model.Calculations.GetCtv(actuals, conventionals, value).RoundToNearest(Readability);
                    AsFoundReading = Ctv;
                    AsLeftReading = Ctv;
                    RaisePropertyChanged(() => TestPoint);
                    RaisePropertyChanged(() => AsFoundDeviation);
                    RaisePropertyChanged(() => AsLeftDeviation);
                    RaisePropertyChanged(() => AsFoundDeviationResult);
                    RaisePropertyChanged(() => AsLeftDeviationResult);
                    RaisePropertyChanged(() => Tolerance);
                }
            }

            public double Ctv
            {
                get { return _ctv; }
                set
                {
                    _ctv = value;
                    RaisePropertyChanged(() => Ctv);
                }
            }

            /// <summary>
            /// Signed: a reading of 101.0 against a Ctv of 100.0 gives +1.0, and 99.0 gives -1.0.
            /// </summary>
            public double AsFoundDeviation
            {
                get { return (AsFoundReading - Ctv); }
            }

            public double AbsAsFoundDeviation
            {
                get { return Math.Abs(AsFoundDeviation); }
            }

            public double AsLeftDeviation
            {
                get { return (AsLeftReading - Ctv); } 
            }

            public double AbsAsLeftDeviation
            {
                get { return Math.Abs(AsLeftDeviation); }
            }

            /// <summary>
            /// Null unless the row was given a required temperature; ToleranceBelow is the same.
            /// </summary>
            public double? ToleranceAbove
            {
                get { return _toleranceAbove; }
                set
                {
                    _toleranceAbove = value;
                    RaisePropertyChanged(() => ToleranceAbove);
                }
            }

            public double? ToleranceBelow
            {
                get { return _toleranceBelow; }
                set
                {
                    _toleranceBelow = value;
                    RaisePropertyChanged(() => ToleranceBelow);
                }
            }

            private double? _tolerance;
            /// <summary>
            /// Graded against the as-found deviation, and under a non-manufacturer annex against
            /// the as-left deviation too. It is set by AsFoundReading under a manufacturer
            /// tolerance, or from stored points.
            /// </summary>
            public double? Tolerance
            {
                get
                {
                    return _tolerance;
                }
                set
                {
                    _tolerance = value;
                    RaisePropertyChanged(() => Tolerance);
                    RaisePropertyChanged(() => AsFoundDeviationResult);
                    RaisePropertyChanged(() => AsLeftDeviationResult);
                    RaisePropertyChanged(() => ShowAsFoundTestResult);
                    RaisePropertyChanged(() => ShowAsLeftTestResult);
                }
            }

            public IndicationResult AsFoundDeviationResult
            {
                get
                {
                    // Without a tolerance the result is Na rather than pass.
                    if (!Tolerance.HasValue)
                    {
                        return IndicationResult.Na;
                    }
                    // The tolerance is compared with the unsigned deviation, so a reading 1.0
                    // below Ctv grades the same as one 1.0 above.
                    var result = Tolerance.Value.AlmostCompare(AbsAsFoundDeviation);
                    if (result < 0)
                    {
                        return IndicationResult.Fail;
                    }
                    return result == 0 ? IndicationResult.Warn : IndicationResult.Pass;
                }
            }

            /// <summary> The as-left reading's tolerance: a manufacturer's is the one of the side of the reference value the reading lies on. </summary>
            public double? AsLeftTolerance => _model.BaseViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer
                ? (_asLeftReading > Ctv ? ToleranceAbove : ToleranceBelow) : Tolerance;

            /// <summary>
            /// Same grading as the as-found result, but against AsLeftTolerance, which under a
            /// manufacturer tolerance follows the as-left reading's own side.
            /// </summary>
            public IndicationResult AsLeftDeviationResult
            {
                get
                {
                    if (!AsLeftTolerance.HasValue)
                    {
                        return IndicationResult.Na;
                    }
                    var result = AsLeftTolerance.Value.AlmostCompare(AbsAsLeftDeviation);
                    if (result < 0)
                    {
                        return IndicationResult.Fail;
                    }
                    return result == 0 ? IndicationResult.Warn : IndicationResult.Pass;
                }
            }

            /// <summary>
            /// When the parent hides results, only a customer tolerance still shows them. Otherwise
            /// a row shows them when it has a tolerance or the tolerance is the customer's.
            /// </summary>
            public bool ShowTestResult
            {
                get
                {
                    if (!TestViewModel.ShowTestResult)
                    {
                        return CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer;
                    }
                    return Tolerance != null || TestViewModel.IsCustomTolerance;
                }
            }

            /// <summary>
            /// Requires the row's results shown and its pass on; under a customer tolerance a row
            /// without a tolerance value shows nothing. ShowAsLeftTestResult follows the same rule.
            /// </summary>
            public bool ShowAsFoundTestResult
            {
                get
                {
                    if (ShowTestResult && AsFoundEnabled)
                    {
                        return TestViewModel.IsCustomTolerance ? Tolerance.HasValue : true;
                    }
                    return false;
                }
            }

            public bool ShowAsLeftTestResult
            {
                get
                {
                    if (ShowTestResult && AsLeftEnabled)
                    {
                        return TestViewModel.IsCustomTolerance ? Tolerance.HasValue : true;
                    }
                    return false;
                }
            }

            public string UnitOfMeasure
            {
                get { return _model.UnitOfMeasure; }
            }
            
            /// <summary>
            /// Step to which Ctv is rounded in TestPoint; changing it later recomputes neither Ctv
            /// nor the format string.
            /// </summary>
            public double Readability
            {
                get { return _readability; }
                set
                {
                    _readability = value;
                    RaisePropertyChanged(() => Readability);
                }
            }

            /// <summary>
            /// Set to 50 in the constructor; TestPointMaximum is set to 160.
            /// </summary>
            public double TestPointMinimum
            {
                get { return _testPointMinimum; }
                set
                {
                    _testPointMinimum = value;
                    RaisePropertyChanged(() => TestPointMinimum);
                }
            }

            public double TestPointMaximum
            {
                get { return _testPointMaximum; }
                set
                {
                    _testPointMaximum = value;
                    RaisePropertyChanged(() => TestPointMaximum);
                }
            }

            /// <summary>
            /// Set to -10 in the constructor; Maximum is set to 310.
            /// </summary>
            public double Minimum
            {
                get { return _minimum; }
                set
                {
                    _minimum = value;
                    RaisePropertyChanged(() => Minimum);
                }
            }

            public double Maximum
            {
                get { return _maximum; }
                set
                {
                    _maximum = value;
                    RaisePropertyChanged(() => Maximum);
                }
            }

            public bool IsNotResumedWorkSheet
            {
                get { return !CurrentCertificate.IsResumedWorksheet; }
            }
            
            /// <summary>
            /// Builds the stored point for one pass; any option other than AsFound yields the
            /// as-left values, which is how Save's AsLeftOnly is taken. Manufacturer points take
            /// the pass's own tolerance, customer points take the shared Tolerance for both passes,
            /// and other annexes store no tolerance or result.
            /// </summary>
            protected virtual TemperatureReadingPoint GetReadingPoint(Options option)
            {
                TemperatureReadingPoint point;
                if (TestViewModel.BaseViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
                {
                    point = new ManufacturerTemperatureReadingPoint();
                    var manufacturerPoint = point as ManufacturerTemperatureReadingPoint;
                    manufacturerPoint.Tolerance = option == Options.AsFound ? Tolerance : AsLeftTolerance;
                    if (manufacturerPoint.Tolerance != null)
                    {
                        manufacturerPoint.Tolerance.Format = FormatString;
                    }
                    manufacturerPoint.ToleranceResult = option == Options.AsFound ? AsFoundDeviationResult : AsLeftDeviationResult;
                }
                else if (TestViewModel.BaseViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer)
                {
                    point = new CustomerTemperatureReadingPoint();
                    var customerPoint = point as CustomerTemperatureReadingPoint;
                    customerPoint.Tolerance = Tolerance;
                    if (customerPoint.Tolerance != null)
                    {
                        customerPoint.Tolerance.Format = FormatString;
                    }
                    customerPoint.ToleranceResult = option == Options.AsFound ? AsFoundDeviationResult : AsLeftDeviationResult;
                }
                else
                {
                    point = new TemperatureReadingPoint();
                }

                if (option == Options.AsFound)
                {
                    point.Value = AsFoundReading;
                    point.Deviation = AsFoundDeviation;
                }
                else
                {
                    point.Value = AsLeftReading;
                    point.Deviation = AsLeftDeviation;
                }
                // Value and deviation are formatted with the row's readability-based format
                // string.
                point.Value.Format = FormatString;
                point.Deviation.Format = FormatString;
                return point;
            }
            
            /// <summary>
            /// Matches the stored reading by the row's Position, held in the reading's TestPoint. A
            /// new reading records the test temperature and Ctv; an existing one keeps its stored
            /// ones and only has its points replaced. A pass that is off stores null, which
            /// restoring reads back as the test temperature.
            /// </summary>
            public void Save(TemperatureTest temperatureTest)
            {
                var reading = temperatureTest.Readings.FirstOrDefault(x => x.TestPoint == Position);
                if (reading == null)
                {
                    reading = new TemperatureReading
                    {
                        TestPoint = Position,
                        TemperatureValue = TestPoint,
                        Ctv = Ctv
                    };
                    reading.Ctv.Format = FormatString;
                    temperatureTest.Readings.Add(reading);
                }
                reading.AsFound = TestViewModel.PerformAsFound ? GetReadingPoint(Options.AsFound) : null;
                reading.AsLeft = TestViewModel.PerformAsLeft ? GetReadingPoint(Options.AsLeftOnly) : null;
            }

            /// <summary>
            /// TestPoint is set first because it resets both readings to Ctv; the stored readings
            /// then overwrite them. The tolerance comes from the as-found point when it exists,
            /// else from the as-left one. When neither carries a tolerance, the one picked while
            /// setting the readings stays.
            /// </summary>
            public void Restore(TemperatureTest test)
            {
                var reading = test.Readings.FirstOrDefault(x => x.TestPoint == Position);
                if (reading == null)
                {
                    return;
                }

                TestPoint = (double)reading.TemperatureValue;
                AsFoundReading = (double)(reading.AsFound == null ? reading.TemperatureValue : reading.AsFound.Value);
                AsLeftReading = (double)(reading.AsLeft == null ? reading.TemperatureValue : reading.AsLeft.Value);
                var tolerance = (reading.AsFound ?? reading.AsLeft) as IHasTolerance;
                if (tolerance != null)
                {
                    Tolerance = (double?)tolerance.Tolerance;
                }
            }
        }
    }
}
