using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.ViewModels.Tests.EccentricityNonTruck;
using NorreRo.FLV.ViewModels.Tests.Repeatability;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// One repeatability test (a range of the device, or the whole truck scale): the same load
    /// weighed NumOfPoints times. Each reading's error is judged against the MPE at the load; the
    /// spread of the readings' results (Range) must not exceed the MPE either. The test is kept at
    /// Position - 1 of the certificate's repeatability run.
    /// </summary>
    public class RepeatabilityTestViewModel : FLVBaseTestViewModel, IRepeatabilityTestViewModelData, IEccentricityMpeCalculationData, ITestViewModelData
    {
        private const int DefaultNumberOfPoints = 3;
        private EnumListItem<FlvTestMethod> _method;
        private double? _weightApplied;
        private int _numOfPoints = DefaultNumberOfPoints;
        private bool _valuesEntered;

        public RepeatabilityTestViewModel(BaseTestRunViewModel<IFLVCertificate> baseViewModel, int position) : base(baseViewModel, position)
        {
            Methods = ListItems(FlvTestMethod.TwoLoad, FlvTestMethod.TwoLoad2, FlvTestMethod.FourLoad);
            SetCurrentTest();
        }

        protected RepeatabilityTest CurrentTest { get; set; }

        public ObservableCollection<RepeatabilityReadingItem> Readings { get; } = new ObservableCollection<RepeatabilityReadingItem>();

        public IEnumerable<EnumListItem<FlvTestMethod>> Methods { get; }

        public EnumListItem<FlvTestMethod> Method
        {
            get => _method;
            set
            {
                _method = value;
                RaisePropertyChanged(() => Method);
                RaisePropertyChanged(() => DeltaVisible);
                ResetReadings();
                // The first range's choice is copied to the later ranges.
                if (Position == 1) (BaseViewModel as RepeatabilityViewModel)?.SetMethodInNextTests(value);
            }
        }

        /// <summary>The four-load (change-point) method adds a delta to each reading.</summary>
        public bool DeltaVisible => Method?.Value == FlvTestMethod.FourLoad;

        public int NumOfPoints
        {
            get => _numOfPoints;
            set
            {
                _numOfPoints = value;
                RaisePropertyChanged(() => NumOfPoints);
                ResetReadings();
            }
        }

        public double? WeightApplied
        {
            get => _weightApplied;
            set
            {
                if (Equals(value, _weightApplied)) return;
                if (Readings.Any(r => r.Indication != null) && !RaiseWeightAppliedChangeVerification())
                {
                    RaisePropertyChanged(() => WeightApplied);
                    return;
                }
                _weightApplied = value;
                RaisePropertyChanged(() => WeightApplied);
                RaisePropertyChanged(() => MPE);
                ResetReadings();
            }
        }

        public double WeightAppliedMin => 0;
        public double WeightAppliedMax => IsMultiRange ? CurrentTestRange.MaxCapacity.ActualValue : CurrentCertificate.Device.GetBiggestFromMaxCapacity();

        /// <summary>The range under test: the test's own range on a multi-range device, else the range of the load.</summary>
        public override Range CurrentRange => IsMultiRange ? CurrentTestRange : CurrentWeightRange;

        public NumberDisplay Readability => CurrentRange?.Readability;
        public NumberDisplay RangeVerification => CurrentRange?.Verification;

        /// <summary>The maximum permissible error at the load, by the class's load bands (see the eccentricity calculations).</summary>
        public double MPE => new EccentricityNonTruckViewModelCalculations(this).MPE;

        public string MpeFormat => new EccentricityNonTruckViewModelCalculations(this).MpeFormat;

        /// <summary>
        /// The spread of the readings' results (largest less smallest): the indications, with the four-load method each
        /// taken at its change point (I + e/2 - delta), as the readings' errors take them.
        /// </summary>
        public double? Range
        {
            get
            {
                var indications = Readings.Where(r => r.WeighError.HasValue).Select(r => r.WeighError.Value).ToList();
                if (indications.Count == 0) return null;
                return indications.Max() - indications.Min();
            }
        }

        public IndicationResult? RangeResult
        {
            get
            {
                if (Range == null) return null;
                return Range.Value.LessThanOrAlmostEqual(MPE) ? IndicationResult.Pass : IndicationResult.Fail;
            }
        }

        /// <summary>
        /// Fail as soon as a reading or the spread fails; otherwise no result until every reading
        /// has one; then Warn when a reading sits on its limit, else Pass.
        /// </summary>
        public IndicationResult? Result
        {
            get
            {
                if (!Readings.Any()) return null;
                if (RangeResult == IndicationResult.Fail || Readings.Any(r => r.Result == IndicationResult.Fail)) return IndicationResult.Fail;
                if (Readings.Any(r => r.Result == null)) return null;
                return Readings.Any(r => r.Result == IndicationResult.Warn) ? IndicationResult.Warn : IndicationResult.Pass;
            }
        }

        public override bool IsFailed => Result == IndicationResult.Fail;

        public bool ValuesEntered
        {
            get => _valuesEntered;
            set
            {
                _valuesEntered = value;
                RaisePropertyChanged(() => ValuesEntered);
            }
        }

        public bool ResettingReadings { get; private set; }

        public override List<BaseValidatingViewModel> Children => Readings.Cast<BaseValidatingViewModel>().ToList();

        /// <summary>A reading changed: the spread and the results follow.</summary>
        public void UpdateRange()
        {
            RaisePropertyChanged(() => Range);
            RaisePropertyChanged(() => RangeResult);
            RaisePropertyChanged(() => Result);
            RaisePropertyChanged(() => IsFailed);
            RefreshMessages();
        }

        protected void ResetReadings()
        {
            ResettingReadings = true;
            ReinitializeReadings();
            ResettingReadings = false;
            ValuesEntered = false;
            RaisePropertyChanged(() => Readings);
            UpdateRange();
        }

        /// <summary>NumOfPoints empty readings, once a method is chosen.</summary>
        protected virtual void ReinitializeReadings()
        {
            Readings.Clear();
            if (Method == null) return;
            for (var i = 0; i < NumOfPoints; i++)
            {
                var reading = new RepeatabilityReadingItem(this);
                reading.AttachToParent();
                Readings.Add(reading);
            }
        }

        /// <summary>Asks before a new load clears the entered readings.</summary>
        protected virtual bool RaiseWeightAppliedChangeVerification()
        {
            var reset = false;
            ScreenEventManager.RaiseVerifyChange(Translations["WeightAppliedResetIndicationsWarning"], () => reset = true, () => reset = false, false);
            return reset;
        }

        /// <summary>The stored test at this position, created when the run holds none yet.</summary>
        protected virtual void SetCurrentTest()
        {
            var run = CurrentCertificate.Repeatability ?? (CurrentCertificate.Repeatability = new RepeatabilityRun());
            while (run.Tests.Count < Position) run.Tests.Add(new RepeatabilityTest());
            CurrentTest = run.Tests[Position - 1];
        }

        /// <summary>Records the test's failure on the certificate under this test's screen name.</summary>
        protected virtual void AddTestMessages()
        {
            CurrentCertificate.Failures.RemoveAll(f => f.Screen == TestScreenName);
            if (IsFailed)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = TestScreenName, Message = "RepeatabilityFailed" });
            }
        }

        public override void Save()
        {
            SetCurrentTest();
            CurrentTest.Method = Method?.Value;
            CurrentTest.NumOfPoints = NumOfPoints;
            CurrentTest.WeightApplied = WeightApplied;
            CurrentTest.MPE = new NumberDisplay(MPE, MpeFormat);
            CurrentTest.Range = Range;
            CurrentTest.RangeResult = RangeResult;
            CurrentTest.Result = Result;
            CurrentTest.TestPoints = Readings.Select(r => r.GetReading()).ToList();
            CurrentTest.NumberOfPerformedTests = Readings.Count(r => r.Indication != null);
            AddTestMessages();
        }

        public override void Restore()
        {
            SetCurrentTest();
            _weightApplied = CurrentTest.WeightApplied;
            _numOfPoints = CurrentTest.NumOfPoints > 0 ? CurrentTest.NumOfPoints : DefaultNumberOfPoints;
            _method = Methods.FirstOrDefault(m => m.Value == CurrentTest.Method);
            ResettingReadings = true;
            ReinitializeReadings();
            var points = CurrentTest.TestPoints ?? new List<RepeatabilityReading>();
            for (var i = 0; i < points.Count && i < Readings.Count; i++)
            {
                Readings[i].Restore(points[i]);
            }
            ResettingReadings = false;
            base.Restore();
            UpdateRange();
        }

        #region MPE data

        public Range CurrentTestRange =>
            Position <= CurrentCertificate.Device.Ranges.Count ? CurrentCertificate.Device.Ranges[Position - 1] : CurrentWeightRange;

        public Range FinestRange => CurrentCertificate.Device.GetRange(RangeOption.FinestRange);

        public Range CurrentWeightRange => GetWeightRange(WeightApplied ?? 0);

        public bool IsPeriodicInspection => CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Periodic;

        public bool IsMultiRange => CurrentCertificate.Device.InstrumentType == RangeType.MultiRange;

        public bool IsMultiInterval => CurrentCertificate.Device.InstrumentType == RangeType.MultiInterval;

        double IEccentricityMpeCalculationData.WeightApplied => WeightApplied ?? 0;

        public string CertificateDeviceClass => CurrentCertificate.Device.Class;

        public Range GetWeightRange(double weightApplied) => CurrentCertificate.Device.GetRangeByLoad(weightApplied);

        #endregion

        public override void UpdateParentErrors() => RaisePropertyChanged(() => Messages);

        public override void UpdateParentMessages() => RaisePropertyChanged(() => Messages);

        public override IEnumerable<Message> GetChildMessages() => Readings.SelectMany(r => r.Messages);

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing) Readings.Clear();
        }
    }
}
