using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using CommonServiceLocator;
using NorreRo.FLV.Common;
using NorreRo.FLV.Installers.Services.ReadingRules;
using NorreRo.FLV.Services;
using NorreRo.FLV.ViewModels.Tests.EccentricityNonTruck;
using NorreRo.FLV.ViewModels.Tests.ErrorOfIndication;
using NorreRo.FLV.ViewModels.Tests.ErrorOfIndication.Substitution;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// The error-of-indication test of a range (or of the whole instrument): the accuracy of zero,
    /// the increasing and decreasing load points, the substitution points when substitution loads
    /// are used and, on a multi-interval instrument, the tare simulation. Each point's error is
    /// judged against the MPE of its load; the test fails when a point, the zero, a substitution
    /// repeatability or the tare simulation fails. The test is kept at Position - 1 of the
    /// certificate's error-of-indication run.
    /// </summary>
    public class ErrorOfIndicationTestViewModel : FLVBaseTestViewModel, IErrorOfIndicationTestModelData
    {
        private EnumListItem<FlvTestMethod> _method;
        private EnumListItem<FlvTestMethod> _methodAoz;
        private double _weightAppliedAoz;
        private double? _indicationAoz;
        private double? _deltaAoz;
        private YesNo? _useSubstitution;
        private int _numberOfSubstitutionPoints;
        private bool _isQuicklyMethodAllowed = true;

        public ErrorOfIndicationTestViewModel(BaseTestRunViewModel<IFLVCertificate> baseViewModel, int position) : base(baseViewModel, position)
        {
            MethodAozOptions = ListItems(FlvTestMethod.Scheet, FlvTestMethod.EEqualD, FlvTestMethod.OneTenthE).ToList();
            if (IsMultiInterval)
            {
                TareSimulator = new TareSimulatorViewModel(this);
            }
        }

        protected ErrorOfIndicationTest CurrentTest
        {
            get
            {
                var run = CurrentCertificate.ErrorOfIndication ?? (CurrentCertificate.ErrorOfIndication = new ErrorOfIndicationRun());
                while (run.Tests.Count < Position) run.Tests.Add(new ErrorOfIndicationTest());
                return run.Tests[Position - 1];
            }
        }

        public bool IsFirstTest => Position == 1;

        public bool IsMultiRange => CurrentCertificate.Device.InstrumentType == RangeType.MultiRange;

        public bool IsMultiInterval => CurrentCertificate.Device.InstrumentType == RangeType.MultiInterval;

        /// <summary>The range under test: its own range on a multi-range device, else the instrument's coarsest.</summary>
        public override Range CurrentRange => IsMultiRange
            ? CurrentCertificate.Device.Ranges[Math.Min(Position, CurrentCertificate.Device.Ranges.Count) - 1]
            : CurrentCertificate.Device.GetRange(RangeOption.CoarsestRange);

        public double MaxCapacity => IsMultiRange ? CurrentRange.MaxCapacity.ActualValue : CurrentCertificate.Device.GetBiggestFromMaxCapacity();

        #region Method

        /// <summary>The quickly method is not offered again once it failed (until a full reset).</summary>
        public IEnumerable<EnumListItem<FlvTestMethod>> MethodOptions => _isQuicklyMethodAllowed
            ? ListItems(FlvTestMethod.Scheet, FlvTestMethod.EEqualD, FlvTestMethod.OneTenthE, FlvTestMethod.Quickly)
            : ListItems(FlvTestMethod.Scheet, FlvTestMethod.EEqualD, FlvTestMethod.OneTenthE);

        public List<EnumListItem<FlvTestMethod>> MethodAozOptions { get; }

        /// <summary>A forced method (after the quickly method failed) cannot be changed.</summary>
        public bool ForceSelectedMethod { get; set; }

        public bool IsMethodEnabled => IsEditingEnabled && !ForceSelectedMethod;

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
                if (IsFirstTest) (BaseViewModel as ErrorOfIndicationViewModel)?.SetMethodsInNextTests(_method, _methodAoz);
            }
        }

        public EnumListItem<FlvTestMethod> MethodAoz
        {
            get => _methodAoz;
            set
            {
                _methodAoz = value;
                RaisePropertyChanged(() => MethodAoz);
                RaisePropertyChanged(() => DeltaAozVisible);
                UpdateResult();
            }
        }

        public bool DeltaVisible => ErrorOfIndicationReadingCalculations.UsesDelta(Method?.Value);

        #endregion

        #region Accuracy of zero

        public double WeightAppliedAoz
        {
            get => _weightAppliedAoz;
            set
            {
                _weightAppliedAoz = value;
                RaisePropertyChanged(() => WeightAppliedAoz);
                UpdateResult();
            }
        }

        public double? IndicationAoz
        {
            get => _indicationAoz;
            set
            {
                _indicationAoz = value;
                RaisePropertyChanged(() => IndicationAoz);
                UpdateResult();
            }
        }

        public double? DeltaAoz
        {
            get => _deltaAoz;
            set
            {
                _deltaAoz = value == null ? (double?)null : Math.Abs(value.Value);
                RaisePropertyChanged(() => DeltaAoz);
                UpdateResult();
            }
        }

        public bool DeltaAozVisible => ErrorOfIndicationReadingCalculations.UsesDelta(MethodAoz?.Value);

        private double AozVerification => CurrentCertificate.Device.GetRangeByLoad(WeightAppliedAoz)?.Verification?.ActualValue ?? 1;

        /// <summary>The zero is set to within a quarter of an interval.</summary>
        public double MpeAoz => AozVerification * 0.25;

        /// <summary>The error at zero, E0 = I0 - L0 (with the delta, I0 + e/2 - delta - L0), in tenths of an interval.</summary>
        public double? ErrorAoz
        {
            get
            {
                if (MethodAoz == null || IndicationAoz == null) return null;
                double error;
                if (DeltaAozVisible)
                {
                    if (DeltaAoz == null) return null;
                    error = IndicationAoz.Value + 0.5 * AozVerification - DeltaAoz.Value - WeightAppliedAoz;
                }
                else
                {
                    error = IndicationAoz.Value - WeightAppliedAoz;
                }
                return error.RoundToProperNearest(AozVerification / 10);
            }
        }

        public IndicationResult? ResultAoz
        {
            get
            {
                if (ErrorAoz == null) return null;
                var size = Math.Abs(ErrorAoz.Value);
                if (size.AlmostEqual(MpeAoz)) return IndicationResult.Warn;
                return size < MpeAoz ? IndicationResult.Pass : IndicationResult.Fail;
            }
        }

        #endregion

        #region Readings

        public ObservableCollection<ErrorOfIndicationReadingViewModel> IncreasingReadings { get; } = new ObservableCollection<ErrorOfIndicationReadingViewModel>();

        public ObservableCollection<ErrorOfIndicationReadingViewModel> DecreasingReadings { get; } = new ObservableCollection<ErrorOfIndicationReadingViewModel>();

        private IEnumerable<ErrorOfIndicationReadingViewModel> AllReadings => IncreasingReadings.Concat(DecreasingReadings);

        /// <summary>
        /// The minimum load of the range: the one stored for the test, else 20 e (the minimum
        /// capacity of a class III instrument).
        /// </summary>
        public double MinWeight => CurrentTest.MinWeightPerRange?.MinWeight
            ?? 20 * ((IsMultiRange ? CurrentRange : CurrentCertificate.Device.GetRange(RangeOption.FinestRange)).Verification?.ActualValue ?? 1);

        /// <summary>What the points providers read: the range under test, the zero point and the substitution loads.</summary>
        public IncreasingDecreasingPointsArgs PointsArgs() => new IncreasingDecreasingPointsArgs
        {
            Certificate = CurrentCertificate,
            RangePosition = Math.Max(0, CurrentCertificate.Device.Ranges.IndexOf(CurrentRange)),
            MinWeight = MinWeight,
            AozWeightApplied = WeightAppliedAoz,
            AozIndication = IndicationAoz ?? 0,
            AozDelta = DeltaAoz,
            IsSubstitutionEnabled = UseSubstitution == YesNo.Yes,
            SubstitutionWeights = SubstitutionPoints.Select(p => p.WeightApplied).ToList(),
        };

        /// <summary>
        /// The load points come from the points provider (the zero point, which the test shows on
        /// its own, left out): the increasing readings in order of load, the decreasing ones back
        /// down over the points that have a decreasing load; the readings rules are applied to each.
        /// </summary>
        protected void ResetReadings()
        {
            IncreasingReadings.Clear();
            DecreasingReadings.Clear();
            if (Method != null)
            {
                var points = ServiceLocator.Current.GetInstance<IIncreasingDecreasingPointsProvider>().MakePoints(PointsArgs())
                    .Where(p => !p.IncreasingPoint.Locked).ToList();
                var point = 1;
                foreach (var pair in points)
                {
                    IncreasingReadings.Add(new ErrorOfIndicationReadingViewModel(this, point++, pair.IncreasingPoint.Weight, false));
                }
                foreach (var pair in points.Where(p => p.DecreasingPoint.HasValue).Reverse())
                {
                    DecreasingReadings.Add(new ErrorOfIndicationReadingViewModel(this, point++, pair.DecreasingPoint.Value.Weight, true));
                }
                var rules = ServiceLocator.Current.GetInstance<IReadingsRulesApplier<ErrorOfIndicationReadingViewModel>>(ReadingsRulesAppliers.ErrorOfIndicationReadingsRulesApplier).UseDefaultRules();
                AllReadings.ForEach(rules.Apply);
            }
            RaisePropertyChanged(() => IncreasingReadings);
            RaisePropertyChanged(() => DecreasingReadings);
            UpdateResult();
        }

        public bool IsFinerThanReadability(double weight)
        {
            var readability = IsMultiRange ? CurrentRange.Readability.ActualValue : CurrentCertificate.Device.GetReadability(weight);
            if (readability <= 0) return false;
            var steps = weight / readability;
            return !steps.AlmostEqual(Math.Round(steps));
        }

        #endregion

        #region Substitution

        public ObservableCollection<SubstitutionPointViewModel> SubstitutionPoints { get; } = new ObservableCollection<SubstitutionPointViewModel>();

        public YesNo? UseSubstitution
        {
            get => _useSubstitution;
            set
            {
                _useSubstitution = value;
                RaisePropertyChanged(() => UseSubstitution);
                NumberOfSubstitutionPoints = value == YesNo.Yes ? Math.Max(NumberOfSubstitutionPoints, 1) : 0;
            }
        }

        public int NumberOfSubstitutionPoints
        {
            get => _numberOfSubstitutionPoints;
            set
            {
                _numberOfSubstitutionPoints = Math.Max(0, value);
                while (SubstitutionPoints.Count > _numberOfSubstitutionPoints)
                {
                    var last = SubstitutionPoints[SubstitutionPoints.Count - 1];
                    SubstitutionPoints.Remove(last);
                    last.Dispose();
                }
                while (SubstitutionPoints.Count < _numberOfSubstitutionPoints)
                {
                    SubstitutionPoints.Add(new SubstitutionPointViewModel(this, SubstitutionPoints.Count + 1));
                }
                RaisePropertyChanged(() => NumberOfSubstitutionPoints);
                SubstitutionPoints.ForEach(p => p.Refresh());
                UpdateResult();
            }
        }

        /// <summary>No substitution point's repeatability has failed.</summary>
        public bool SubstitutionPointsDidNotFail =>
            SubstitutionPoints.All(p => !p.NeedsRepeatabilityTest || p.RepeatabilityTest.RepeatabilityTestResult != IndicationResult.Fail);

        #endregion

        public TareSimulatorViewModel TareSimulator { get; }

        #region Result

        public IndicationResult? Result
        {
            get
            {
                if (Method == null) return null;
                if (ResultAoz == IndicationResult.Fail || AllReadings.Any(r => r.Result == IndicationResult.Fail) || !SubstitutionPointsDidNotFail
                    || TareSimulator?.TestResult == false)
                {
                    return IndicationResult.Fail;
                }
                if (AllReadings.Any(r => r.Result == null)) return null;
                return ResultAoz == IndicationResult.Warn || AllReadings.Any(r => r.Result == IndicationResult.Warn) ? IndicationResult.Warn : IndicationResult.Pass;
            }
        }

        public bool Passed => Result == IndicationResult.Pass || Result == IndicationResult.Warn;

        public bool Failed => Result == IndicationResult.Fail;

        public override bool IsFailed => Failed;

        /// <summary>The quickly method failed: the run is reset to the full methods.</summary>
        public bool QuicklyMethodFailed => Method?.Value == FlvTestMethod.Quickly && Failed;

        /// <summary>A point, the zero or a substitution point changed: the verdicts follow.</summary>
        public void UpdateResult()
        {
            RaisePropertyChanged(() => ErrorAoz);
            RaisePropertyChanged(() => ResultAoz);
            RaisePropertyChanged(() => Result);
            RaisePropertyChanged(() => Passed);
            RaisePropertyChanged(() => Failed);
            RaisePropertyChanged(() => QuicklyMethodFailed);
            RefreshMessages();
        }

        #endregion

        public void OnEntering()
        {
            RaisePropertyChanged(() => MethodOptions);
            UpdateResult();
        }

        /// <summary>
        /// Clears the entered values (and the method when asked); without the quickly method the
        /// method list no longer offers it.
        /// </summary>
        public void ResetValues(bool clearMethod, bool includeQuicklyMethod)
        {
            _isQuicklyMethodAllowed = includeQuicklyMethod;
            ForceSelectedMethod = false;
            _indicationAoz = null;
            _deltaAoz = null;
            UseSubstitution = null;
            TareSimulator?.ResetValues();
            CurrentTest.Clear();
            if (clearMethod)
            {
                _methodAoz = null;
                Method = null;
            }
            else
            {
                ResetReadings();
            }
            RaisePropertyChanged(() => MethodOptions);
        }

        public void ShowPopup(PopupBaseViewModel popup) => (BaseViewModel as MiraCalBaseViewModel)?.ShowPopup(popup);

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                var children = AllReadings.Cast<BaseValidatingViewModel>().Concat(SubstitutionPoints).ToList();
                if (TareSimulator != null) children.Add(TareSimulator);
                return children;
            }
        }

        public override IEnumerable<Message> GetChildMessages() => Children.SelectMany(c => c.Messages);

        public override void UpdateParentErrors() => RaisePropertyChanged(() => Messages);

        public override void UpdateParentMessages() => RaisePropertyChanged(() => Messages);

        public override void Save()
        {
            var test = CurrentTest;
            test.Method = Method?.Value;
            test.WeightAppliedAoz = WeightAppliedAoz;
            test.MpeAoz = MpeAoz;
            test.IndicationAoz = IndicationAoz;
            test.DeltaAoz = DeltaAoz;
            test.ErrorAoz = ErrorAoz;
            test.ResultAoz = ResultAoz;
            test.UseSubstitution = UseSubstitution;
            test.IncreasingPoints = IncreasingReadings.Count;
            test.DecreasingPoints = DecreasingReadings.Count;
            test.IncreasingReadings = IncreasingReadings.Select(r => r.GetReading()).ToList();
            test.DecreasingReadings = DecreasingReadings.Select(r => r.GetReading()).ToList();
            test.NumberOfIncreasingPerformedTests = IncreasingReadings.Count(r => r.Result != null);
            test.NumberOfDecreasingPerformedTests = DecreasingReadings.Count(r => r.Result != null);
            test.SubstitutionPoints = SubstitutionPoints.Select(p => p.GetSubstitutionPoint()).ToList();
            test.TareSimulator.Result = TareSimulator?.TestResult;
            test.Result = Result;
            CurrentCertificate.Failures.RemoveAll(f => f.Screen == TestScreenName);
            if (Failed)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = TestScreenName, Message = "ErrorOfIndicationFailed" });
            }
        }

        public override void Restore()
        {
            var test = CurrentTest;
            _methodAoz = MethodAozOptions.FirstOrDefault(m => m.Value == (test.Method == FlvTestMethod.Quickly ? FlvTestMethod.Scheet : test.Method));
            _weightAppliedAoz = test.WeightAppliedAoz?.ActualValue ?? 0;
            _indicationAoz = test.IndicationAoz;
            _deltaAoz = test.DeltaAoz;
            _method = MethodOptions.FirstOrDefault(m => m.Value == test.Method);
            IncreasingReadings.Clear();
            DecreasingReadings.Clear();
            foreach (var reading in test.IncreasingReadings) IncreasingReadings.Add(ErrorOfIndicationReadingViewModel.Restored(this, reading, false));
            foreach (var reading in test.DecreasingReadings) DecreasingReadings.Add(ErrorOfIndicationReadingViewModel.Restored(this, reading, true));
            base.Restore();
            UpdateResult();
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (!isDisposing) return;
            SubstitutionPoints.ForEach(p => p.Dispose());
            TareSimulator?.Dispose();
        }

        /// <summary>
        /// One load point of the test: the load applied, the indication and (with the e = d method)
        /// the delta; error, MPE and verdict by <see cref="ErrorOfIndicationReadingCalculations"/>.
        /// </summary>
        public class ErrorOfIndicationReadingViewModel : BaseValidatingViewModel, IErrorOfIndicationReadingViewModelData, IEccentricityMpeCalculationData,
            ITestReadingViewModelData<IErrorOfIndicationTestModelData>
        {
            private readonly ErrorOfIndicationReadingCalculations _calculations;
            private double _weightApplied;
            private double? _indication;
            private double? _delta;
            private FlvTestMethod? _method;

            public ErrorOfIndicationReadingViewModel(ErrorOfIndicationTestViewModel testViewModel, int point, double weightApplied, bool isDecreasing)
            {
                TestViewModel = testViewModel ?? throw new ArgumentNullException(nameof(testViewModel));
                Point = point;
                IsDecreasing = isDecreasing;
                _weightApplied = weightApplied;
                _method = testViewModel.Method?.Value;
                _calculations = new ErrorOfIndicationReadingCalculations(this, new EccentricityNonTruckViewModelCalculations(this));
                AddIsValidListener(testViewModel);
            }

            internal static ErrorOfIndicationReadingViewModel Restored(ErrorOfIndicationTestViewModel test, ErrorOfIndicationReading reading, bool isDecreasing) =>
                new ErrorOfIndicationReadingViewModel(test, reading.Point, reading.WeightApplied?.ActualValue ?? 0, isDecreasing)
                {
                    _indication = reading.Indication,
                    _delta = reading.Delta,
                };

            public ErrorOfIndicationTestViewModel TestViewModel { get; }

            IErrorOfIndicationTestModelData ITestReadingViewModelData<IErrorOfIndicationTestModelData>.TestViewModel => TestViewModel;

            public IFLVCertificate CurrentCertificate => TestViewModel.CurrentCertificate;

            public int Point { get; }

            public bool IsDecreasing { get; }

            /// <summary>The reading's own method; a readings rule may set another one than the test's.</summary>
            public FlvTestMethod? Method
            {
                get => _method;
                set
                {
                    _method = value;
                    Changed(nameof(Method));
                }
            }

            public double WeightApplied
            {
                get => _weightApplied;
                set
                {
                    _weightApplied = value;
                    Changed(nameof(WeightApplied));
                }
            }

            public double? Indication
            {
                get => _indication;
                set
                {
                    _indication = value;
                    Changed(nameof(Indication));
                }
            }

            public double? Delta
            {
                get => _delta;
                set
                {
                    _delta = value == null ? (double?)null : Math.Abs(value.Value);
                    Changed(nameof(Delta));
                }
            }

            public bool DeltaVisible => ErrorOfIndicationReadingCalculations.UsesDelta(Method);

            public double? ErrorAoZ => TestViewModel.ErrorAoz;

            public Range CurrentRange => TestViewModel.CurrentRange;

            public Range CurrentWeightRange => GetWeightRange(WeightApplied);

            /// <summary>Errors are given in tenths of the interval, or in the readability when that is finer.</summary>
            public double ErrorReadability
            {
                get
                {
                    var range = IsMultiRange ? CurrentRange : CurrentWeightRange;
                    var e = range?.Verification?.ActualValue ?? 1;
                    var d = range?.Readability?.ActualValue ?? e;
                    return d < e ? d : e / 10;
                }
            }

            public string ErrorFormat => ErrorReadability.GetFormatString();

            public string IndicationFormat => (CurrentWeightRange?.Readability?.ActualValue ?? 1).GetFormatString();

            public bool IsDeltaRangeRule => CurrentCertificate.Device.IsDeltaRange();

            public bool IsMultiRange => TestViewModel.IsMultiRange;

            public bool IsMultiInterval => TestViewModel.IsMultiInterval;

            public double? WeighError => _calculations.WeighError;

            public double MPE => _calculations.MPE;

            public string MpeFormat => ErrorFormat;

            public IndicationResult? Result => _calculations.Result;

            #region MPE data

            public Range CurrentTestRange => CurrentRange;

            public Range FinestRange => CurrentCertificate.Device.GetRange(RangeOption.FinestRange);

            public bool IsPeriodicInspection => CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Periodic;

            public string CertificateDeviceClass => CurrentCertificate.Device.Class;

            public Range GetWeightRange(double weightApplied) => CurrentCertificate.Device.GetRangeByLoad(weightApplied);

            #endregion

            public ErrorOfIndicationReading GetReading() => new ErrorOfIndicationReading
            {
                Point = Point,
                WeightApplied = new NumberDisplay(WeightApplied, IndicationFormat),
                Indication = Indication == null ? null : new NumberDisplay(Indication, IndicationFormat),
                Delta = Delta == null ? null : new NumberDisplay(Delta, ErrorFormat),
                Error = WeighError == null ? null : new NumberDisplay(WeighError, ErrorFormat),
                MPE = new NumberDisplay(MPE, MpeFormat),
                OriginalMPE = new NumberDisplay(MPE, MpeFormat),
                Result = Result,
            };

            private void Changed(string property)
            {
                RaisePropertyChanged(property);
                RaisePropertyChanged(nameof(DeltaVisible));
                RaisePropertyChanged(nameof(WeighError));
                RaisePropertyChanged(nameof(MPE));
                RaisePropertyChanged(nameof(Result));
                TestViewModel.UpdateResult();
            }

            public override void UpdateParentErrors() => RaisePropertyChanged(() => Messages);

            public override void UpdateParentMessages() => RaisePropertyChanged(() => Messages);

            public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();

            protected override void Dispose(bool isDisposing)
            {
                base.Dispose(isDisposing);
                RemoveIsValidListener(TestViewModel);
            }
        }
    }
}
