/*
 * Drives one eccentricity test with AOZ readings for a non-truck scale and writes it into the
 * current certificate. Setting ScaleType discards the reading items and builds new ones from the
 * platter image's point count. Each new item is registered with both weight-setting view models
 * and with this class's event handlers. Any change to a reading's EccentricityResult recomputes
 * the overall Result. Save copies the readings into the certificate test slot at Position - 1 and
 * replaces this screen's failure entries. The nested validator enforces input rules, most of which
 * are skipped when the hanger scale type is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ;
using SType = PRIRONOR.Certificates.FLV.Models.ScaleType;

namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// Acts as an IEccentricityObserver of the eccentricity weight-setting view model; the
    /// registration happens in that property's setter, and UpdateEccentricity is the callback it
    /// receives.
    /// </summary>
    public class EccentricityNonTruckAOZTestViewModel : FLVBaseTestViewModel, IEccentricityNonTruckAOZTestViewModel,
        IEccentricityObserver
    {
        private EnumListItem<ScaleType> _scaleType;
        private EnumListItem<FlvTestMethod> _method;
        private ObservableCollection<IEccentricityNonTruckAOZReadingItem> _readingItems;
        private IAOZWeightSettingViewModel _aozWeightSettingViewModel;
        private IEccentricityPlatterImageViewModel _eccentricityPlatterImageViewModel;
        private IEccentricityWeightSettingViewModel _eccentricityWeightSettingViewModel;
        /// <summary>
        /// Null while the outcome is undecided, so IsValid stays false until every reading has a
        /// result or one has failed.
        /// </summary>
        private IndicationResult? _result;
        /// <summary>
        /// Fixed at construction and never recomputed, so a change to the device ranges afterwards
        /// is not reflected here.
        /// </summary>
        private readonly Range _currentRange;

        /// <summary>
        /// The view models are assigned before anything else, and the
        /// EccentricityWeightSettingViewModel setter already attaches this instance as an observer.
        /// ReadingItems starts empty and stays empty until ScaleType is first set.
        /// </summary>
        public EccentricityNonTruckAOZTestViewModel(FLVBaseTestRunViewModel baseViewModel,
            int position,
            IEccentricityPlatterImageViewModel eccentricityPlatterImageViewModel,
            IEccentricityWeightSettingViewModel eccentricityWeightSettingViewModel,
            IAOZWeightSettingViewModel aOZWeightSettingViewModel) : base(baseViewModel, position)
        {
            AozWeightSettingViewModel = aOZWeightSettingViewModel;
            EccentricityWeightSettingViewModel = eccentricityWeightSettingViewModel;
            EccentricityPlatterImageViewModel = eccentricityPlatterImageViewModel;

            ReadingItems = new ObservableCollection<IEccentricityNonTruckAOZReadingItem>();

            // Only these two methods are offered, and NonSubstitutionMethod is the one the
            // validator ties to required deltas.
            Methods = ListItems(
                FlvTestMethod.SubstitutionMethod,
                FlvTestMethod.NonSubstitutionMethod
            );

            // The options are every ScaleType value that has a string value, with each dictionary
            // key cast back to the enum.
            ScaleTypeOptions = EnumListItems(PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(ScaleType)).Select(d => (ScaleType)d.Key));
            // Position is 1-based here, so position 1 selects Ranges[0] on a multi-range device; a
            // single-range device uses GetRange regardless of position.
            _currentRange = IsMultiRange
                ? CurrentCertificate.Device.Ranges[position - 1]
                : CurrentCertificate.Device.GetRange();
        }

        /// <summary>
        /// Returns the spread of the AOZ indications entered so far, ignoring readings without one.
        /// For example, indications 10.0, 10.2 and 9.9 give 10.2 - 9.9 ≈ 0.3. A single indication
        /// gives 0, and no indications give null.
        /// </summary>
        private double? GetAOZRange()
        {
            double? maxAozRange = null;
            var aozReadings = ReadingItems.Where(d => d.AOZIndication.HasValue);

            if (aozReadings.Any())
            {
                maxAozRange = aozReadings.Max(d => d.AOZIndication.Value) - aozReadings.Min(d => d.AOZIndication.Value);
            }

            return maxAozRange;
        }

        /// <summary>
        /// Works like GetAOZRange but over EccentricityIndication. Readings whose indication is
        /// missing do not narrow or widen the spread.
        /// </summary>
        private double? GetEccentricityRange()
        {
            double? maxEccentricityRange = null;
            var eccentricityReadings = ReadingItems.Where(d => d.EccentricityIndication.HasValue);

            if (eccentricityReadings.Any())
            {
                maxEccentricityRange = eccentricityReadings.Max(d => d.EccentricityIndication.Value) -
                                       eccentricityReadings.Min(d => d.EccentricityIndication.Value);
            }
            return maxEccentricityRange;
        }

        /// <summary>
        /// Rebuilds the whole test record from the current state on every call, so the last save
        /// wins. Nothing already stored in the slot is merged with the new data.
        /// </summary>
        public override void Save()
        {
            EnsureCertificateTestSet();

            // Only readings with an EccentricityResult are counted and stored. By contrast,
            // AOZRange and EccentricityRange include every reading that has an indication, even
            // one whose result is still empty.
            var eccTestSet = new EccentricityAOZTest()
            {
                EccentricityMpe = EccentricityWeightSettingViewModel.Mpe,
                EccentricityWeightApplied = EccentricityWeightSettingViewModel.WeightApplied,
                Method = Method?.Value,
                MpeAoz = AozWeightSettingViewModel.Mpe,
                NumberOfPerformedTests = ReadingItems.Count(d => d.EccentricityResult.HasValue),
                PlatterPoints = EccentricityPlatterImageViewModel.NumberOfPoints,
                Result = Result,
                ScaleType = ScaleType?.Value,
                WeightAppliedAoz = AozWeightSettingViewModel.WeightApplied,
                AOZRange = GetAOZRange(),
                EccentricityRange = GetEccentricityRange(),
                Readings = ReadingItems
                    .Where(d => d.EccentricityResult.HasValue)
                    .Select(d =>
                        new EccentricityAOZReading()
                        {
                            AOZDelta = d.AOZDelta,
                            EccentricityResult = d.EccentricityResult,
                            AOZError = d.AOZError,
                            AOZIndication = d.AOZIndication,
                            EccentricityDelta = d.EccentricityDelta,
                            EccentricityError = d.EccentricityError,
                            EccentricityIndication = d.EccentricityIndication,
                            TestPoint = d.Position
                        })
                    .ToList()
            };

            // Indexing by Position - 1 depends on EnsureCertificateTestSet having grown Tests to
            // at least Position entries.
            CurrentCertificate.Eccentricity.Tests[Position - 1].EccentricityAOZTest = eccTestSet;

            // Clearing this screen's failures first keeps repeated saves from stacking duplicate
            // entries. It also drops a failure once no reading fails any more.
            CurrentCertificate.Failures.RemoveAll(x => x.Screen == TestScreenName);

            if (ReadingItems.Any(x => x.EccentricityResult.GetValueOrDefault() == IndicationResult.Fail))
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = TestScreenName, Message = "EccentricityTestPointFailed" });
            }
        }

        /// <summary>
        /// Adds at most one empty EccentricityTest, and only when Tests.Count is below Position.
        /// For example, with Position 2 and Count 1 it appends one entry, so index 1 becomes valid.
        /// </summary>
        private void EnsureCertificateTestSet()
        {
            if (CurrentCertificate.Eccentricity.Tests.Count >= Position)
            {
                return;
            }
            CurrentCertificate.Eccentricity.Tests.Add(new EccentricityTest());
        }

        /// <summary>
        /// Method is assigned before ScaleType, so the readings rebuilt by the ScaleType setter are
        /// created with the copied method through CreateReading.
        /// </summary>
        public void GetDataFromEccentricityTest(IEccentricityNonTruckTestViewModelData vm)
        {
            Method = vm.Method;
            ScaleType = vm.ScaleType;
        }

        /// <summary>
        /// Entered indications are cleared on every reading because they were captured under the
        /// previous method.
        /// </summary>
        private void OnMethodChanged()
        {
            ReadingItems.ForEach(d =>
            {
                d.UpdateTestMethod(Method?.Value);
                d.ResetIndications();
            });
        }
        /// <summary>
        /// Old readings are detached from both settings and from the event handlers before the
        /// clear, so discarded items receive no notifications and fire no handlers.
        /// ChangePlatterData must run before AddReadings because NumberOfPoints is read afterwards.
        /// NotifyObservers then pushes the current settings into the new items.
        /// </summary>
        private void OnScaleTypeChanged()
        {
            foreach (var reading in ReadingItems)
            {
                AozWeightSettingViewModel.DetachObserver(reading);
                EccentricityWeightSettingViewModel.DetachObserver(reading);
                reading.EccentricityResultChanged -= Reading_EccentricityResultChanged;
                reading.IndicationChanged -= Reading_IndicationChanged;
            }

            ReadingItems.Clear();

            EccentricityPlatterImageViewModel.ChangePlatterData(ScaleType?.Value);
            AddReadings(EccentricityPlatterImageViewModel.NumberOfPoints);

            foreach (var reading in ReadingItems)
            {
                AozWeightSettingViewModel.AttachObserver(reading);
                EccentricityWeightSettingViewModel.AttachObserver(reading);
                reading.EccentricityResultChanged += Reading_EccentricityResultChanged;
                reading.IndicationChanged += Reading_IndicationChanged;
            }

            AozWeightSettingViewModel.NotifyObservers();
            EccentricityWeightSettingViewModel.NotifyObservers();
            RecalculateWeightAppliedIfNeeded();
        }

        /// <summary>
        /// The getter falls back to 0 when no eccentricity settings are present. In the setter, a
        /// value whose MPE lookup reports MpeChanged only raises a warning and is not stored; any
        /// other value is written through.
        /// </summary>
        public double WeightAppliedMpeAllowed
        {
            get => EccentricityWeightSettingViewModel?.WeightApplied ?? 0;
            set
            {
                if (EccentricityWeightSettingViewModel?.Calculations?.GetWeightAppliedMpe(value)?.MpeChanged == true)
                {
                    ScreenEventManager.RaiseWarning(Translations["WeightAppliedMpeChange"]);
                }
                else if (EccentricityWeightSettingViewModel != null)
                {
                    EccentricityWeightSettingViewModel.WeightApplied = value;
                }
            }
        }

        private bool IsMultiRange => CurrentCertificate.Device.InstrumentType == RangeType.MultiRange;

        public override Range CurrentRange => _currentRange;

        /// <summary>
        /// Computes a default eccentricity load from the largest capacity divided by a scale-type
        /// divisor, then applies RoundToNearestCeiling with the verification value. For example,
        /// capacity 3000 with 5 platter points gives 3000 / (5 - 1) = 750 before rounding. A null
        /// point count falls back to 4, giving a divisor of 3.
        /// </summary>
        private void RecalculateWeightAppliedIfNeeded()
        {
            if (ScaleType == null)
            {
                return;
            }

            // A multi-range device uses the range chosen at construction, while other devices use
            // device-wide values.
            var biggestRange = IsMultiRange ? CurrentRange.MaxCapacity.ActualValue : CurrentCertificate.Device.GetBiggestFromMaxCapacity();
            var round = IsMultiRange ? CurrentRange.Verification.ActualValue : CurrentCertificate.Device.GetRange().Verification.ActualValue;
            switch (ScaleType.Value)
            {
                case SType.NonMonoRailHookPosition:
                case SType.YieldPosition:
                    EccentricityWeightSettingViewModel.WeightApplied =
                        ((biggestRange) / ((EccentricityPlatterImageViewModel.NumberOfPoints ?? 4) - 1)).RoundToNearestCeiling(round);
                    break;
                case SType.NonMonoRailHook:
                case SType.YieldBridge:
                case SType.YieldSuspension:
                case SType.SuspensionBridge:
                    EccentricityWeightSettingViewModel.WeightApplied = ((biggestRange) / 2.0).RoundToNearestCeiling(round);
                    break;
                // Scale types not listed, including a null-free value outside both groups, use a
                // third of the capacity.
                default:
                    EccentricityWeightSettingViewModel.WeightApplied = ((biggestRange) / 3.0).RoundToNearestCeiling(round);
                    break;
            }
            RaisePropertyChanged("WeightApplied");
        }

        /// <summary>
        /// With no reading items at all, this property is false.
        /// </summary>
        internal bool AnyReadingsWithEmptyResult => ReadingItems.Any(x => !x.EccentricityResult.HasValue);
        internal bool AnyReadingsFailed => ReadingItems.Any(x => x.EccentricityResult.GetValueOrDefault() == IndicationResult.Fail);

        /// <summary>
        /// A failure decides the result even while other readings are still empty. For example,
        /// results {Pass, null, Fail} give Fail, {Pass, null} gives null, and {Pass, Pass} gives
        /// Pass. An empty ReadingItems also gives Pass.
        /// </summary>
        private IndicationResult? GetIndicationResult()
        {
            if (AnyReadingsWithEmptyResult && !AnyReadingsFailed)
            {
                return null;
            }
            if (AnyReadingsFailed)
            {
                return IndicationResult.Fail;
            }
            return IndicationResult.Pass;
        }

        /// <summary>
        /// The event argument is ignored, and the result is recomputed across all readings.
        /// </summary>
        private void Reading_EccentricityResultChanged(object sender, IndicationResult? e) =>
            Result = GetIndicationResult();
        /// <summary>
        /// Raising ReadingItems lets bindings and anything else watching that property refresh
        /// after an indication edit.
        /// </summary>
        private void Reading_IndicationChanged(object sender, EventArgs e) => RaisePropertyChanged(nameof(ReadingItems));

        /// <summary>
        /// Reading positions run from 1 to numberOfPoints. A null count adds nothing, which leaves
        /// ReadingItems empty.
        /// </summary>
        private void AddReadings(int? numberOfPoints)
        {
            if (numberOfPoints != null)
            {
                for (var i = 0; i < numberOfPoints; i++)
                {
                    ReadingItems.Add(CreateReading(i + 1));
                }
            }
        }

        private void OnReadingPositionChanged(IEccentricityNonTruckAOZReadingItem readingPoint) =>
            EccentricityPlatterImageViewModel.OnReadingPointChanged(readingPoint);

        /// <summary>
        /// Each reading gets its own calculation instance and the method selected at the time of
        /// creation.
        /// </summary>
        public IEccentricityNonTruckAOZReadingItem CreateReading(int readingPosition)
        {
            return new EccentricityNonTruckAOZReadingItem(new EccentricityNonTruckAOZReadingCalculation(), Method?.Value, readingPosition);
        }

        public IEnumerable<EnumListItem<ScaleType>> ScaleTypeOptions { get; }

        /// <summary>
        /// Every assignment, even of the same value, rebuilds the readings and loses all entered
        /// indications.
        /// </summary>
        public EnumListItem<ScaleType> ScaleType
        {
            get => _scaleType;
            set
            {
                _scaleType = value;
                RaisePropertyChanged(nameof(ScaleType));
                OnScaleTypeChanged();
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, resets the indications of all readings.
        /// </summary>
        public EnumListItem<FlvTestMethod> Method
        {
            get => _method;
            set
            {
                _method = value;
                RaisePropertyChanged(nameof(Method));
                OnMethodChanged();
            }
        }

        private IEccentricityNonTruckAOZReadingItem _selectedReading;
        /// <summary>
        /// The selected reading is forwarded to the platter image so it can show that point.
        /// </summary>
        public IEccentricityNonTruckAOZReadingItem SelectedReading
        {
            get => _selectedReading;
            set
            {
                _selectedReading = value;
                RaisePropertyChanged(nameof(SelectedReading));
                OnReadingPositionChanged(value);
            }
        }

        public IEnumerable<EnumListItem<FlvTestMethod>> Methods { get; }

        public ObservableCollection<IEccentricityNonTruckAOZReadingItem> ReadingItems
        {
            get => _readingItems;
            set
            {
                _readingItems = value;
                RaisePropertyChanged(nameof(ReadingItems));
            }
        }

        public IAOZWeightSettingViewModel AozWeightSettingViewModel
        {
            get => _aozWeightSettingViewModel;
            set
            {
                _aozWeightSettingViewModel = value;
                RaisePropertyChanged(nameof(AozWeightSettingViewModel));
            }
        }

        /// <summary>
        /// Moves this instance's observer registration from the old settings object to the new one,
        /// so only the current one notifies it.
        /// </summary>
        public IEccentricityWeightSettingViewModel EccentricityWeightSettingViewModel
        {
            get => _eccentricityWeightSettingViewModel;
            set
            {
                _eccentricityWeightSettingViewModel?.DetachObserver(this);
                _eccentricityWeightSettingViewModel = value;
                _eccentricityWeightSettingViewModel?.AttachObserver(this);
                RaisePropertyChanged(nameof(EccentricityWeightSettingViewModel));
            }
        }

        public IEccentricityPlatterImageViewModel EccentricityPlatterImageViewModel
        {
            get => _eccentricityPlatterImageViewModel;
            set
            {
                _eccentricityPlatterImageViewModel = value;
                RaisePropertyChanged(nameof(EccentricityPlatterImageViewModel));
            }
        }

        public bool IsPeriodicInspection => CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Periodic;
        public string Unit => CurrentCertificate.Device.UnitOfMeasure;
        public string CertificateDeviceClass => CurrentCertificate.Device.Class;

        public IndicationResult? Result
        {
            get => _result;
            set
            {
                _result = value;
                RaisePropertyChanged(nameof(Result));
            }
        }

        /// <summary>
        /// When this is true, the validator skips the focus, scale type, method and weight rules.
        /// </summary>
        public bool IsHangerSelected => ScaleType?.Value == SType.Hanger0Skip;

        /// <summary>
        /// Uses the same test as AnyReadingsFailed: at least one reading whose EccentricityResult
        /// is Fail.
        /// </summary>
        public override bool IsFailed => ReadingItems.Any(d => d.EccentricityResult.GetValueOrDefault() == IndicationResult.Fail);

        /// <summary>
        /// Divides by the readability that applies at the given value and checks whether the
        /// quotient is a whole number. For example, 20 with readability 5 gives 4, so it returns
        /// false; 2.5 with readability 1 gives 2.5, so it returns true.
        /// </summary>
        public bool IsFinerThanReadability(double val)
        {
            var readability = CurrentCertificate.Device.GetReadability(val);

            var res = val / readability;
            //due to the very inprecise division,
            // there is a high chance that the result is not exactly a number
            return !res.AlmostEqual(Math.Round(res));
        }

        /// <summary>
        /// Both bounds are virtual so a derived test can narrow the accepted load range.
        /// </summary>
        public virtual double WeightAppliedAozMax => CurrentCertificate.Device.GetMaxCapacity();

        public virtual double WeightAppliedAozMin => CurrentCertificate.Device.GetVerification();

        /// <summary>
        /// Both bounds are inclusive, and AlmostEqual treats values within floating-point tolerance
        /// of a bound as inside.
        /// </summary>
        public bool WeightAppliedInRange(double load)
        {
            return (load.AlmostEqual(WeightAppliedAozMin) || load > WeightAppliedAozMin)
                   && (load.AlmostEqual(WeightAppliedAozMax) || load < WeightAppliedAozMax);
        }

        /// <summary>
        /// Picks an informational text for the selected scale type. For position types, the value
        /// shown is the same point count minus one that the default weight calculation divides by.
        /// </summary>
        private string WeightAppliedMessage
        {
            get
            {
                if (ScaleType == null)
                {
                    return "";
                }

                switch (ScaleType.Value)
                {
                    case SType.NonMonoRailHookPosition:
                    case SType.YieldPosition:
                        return string.Format(Translations["WeightAppliedMaxDivPoints"],
                                             EccentricityPlatterImageViewModel.NumberOfPoints - 1);
                    case SType.NonMonoRailHook:
                    case SType.YieldBridge:
                    case SType.YieldSuspension:
                    case SType.SuspensionBridge:
                        return Translations["WeightAppliedLessThan80PercentMax"];
                }

                return "";
            }
        }

        /// <summary>
        /// Validity depends only on Result being set, which happens once all readings have results
        /// or any one of them fails.
        /// </summary>
        public override bool IsValid => Result.HasValue;

        /// <summary>
        /// Undoes every registration made in the setter and in OnScaleTypeChanged, so the settings
        /// view models keep no reference to this instance or its readings.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            EccentricityWeightSettingViewModel?.DetachObserver(this);

            foreach (var item in ReadingItems)
            {
                AozWeightSettingViewModel.DetachObserver(item);
                EccentricityWeightSettingViewModel.DetachObserver(item);

                item.EccentricityResultChanged -= Reading_EccentricityResultChanged;
                item.IndicationChanged -= Reading_IndicationChanged;
            }
        }

        /// <summary>
        /// Called by the eccentricity settings through the observer registration. It only refreshes
        /// the bound WeightAppliedMpeAllowed value.
        /// </summary>
        public void UpdateEccentricity(IEccentricityWeightSettingViewModel vm)
        {
            RaisePropertyChanged(nameof(WeightAppliedMpeAllowed));
        }

        /// <summary>
        /// Messages are given as keys, and the WithState tags mark some rules as warnings or info
        /// rather than plain errors.
        /// </summary>
        public class EccentricityNonTruckAOZTestViewModelValidator : FLVTestValidator<EccentricityNonTruckAOZTestViewModel>
        {
            public EccentricityNonTruckAOZTestViewModelValidator()
            {
                RuleFor(x => x.IsFocusValid)
                    .Equal(true)
                    .When(x => !x.IsHangerSelected && !x.IsFailed)
                    .WithMessage("AllFieldsRequireVerification");

                RuleFor(x => x.ScaleType)
                    .NotEmpty().WithMessage("ScaleTypeRequired")
                    .When(x => !x.IsHangerSelected);

                RuleFor(x => x.Method)
                    .NotEmpty().WithMessage("MethodRequired")
                    .When(x => !x.IsHangerSelected);

                // Three rules check the same WeightApplied value: it is present, it is a whole
                // multiple of the readability, and it lies within the min and max bounds.
                RuleFor(x => x.EccentricityWeightSettingViewModel.WeightApplied)
                    .NotEmpty()
                    .WithMessage("WeightAppliedRequired")
                    .When(x => !x.IsHangerSelected);
                RuleFor(x => x.EccentricityWeightSettingViewModel.WeightApplied)
                    .Must((vm, x) => !vm.IsFinerThanReadability(x))
                    .WithMessage("WeightAppliedTooFine")
                    .When(x => !x.IsHangerSelected);
                RuleFor(x => x.EccentricityWeightSettingViewModel.WeightApplied)
                    .Must((vm, x) => vm.WeightAppliedInRange(vm.EccentricityWeightSettingViewModel.WeightApplied))
                    .WithMessage("WeightAppliedNotInRange")
                    .When(x => !x.IsHangerSelected);
                // Every reading needs an eccentricity indication, and a missing one is reported
                // with warning state.
                RuleFor(x => x.ReadingItems)
                    .Must((vm, a) => vm.ReadingItems.All(r => r.EccentricityIndication.HasValue))
                    .WithMessage("IndicationRequired")
                    .WithState(x => MessageType.Warning);

                // Deltas are demanded only under the non-substitution method.
                RuleFor(x => x.ReadingItems)
                    .Must((vm, a) => vm.ReadingItems.All(r => r.EccentricityDelta.HasValue))
                    .When(x => x.Method?.Value == FlvTestMethod.NonSubstitutionMethod)
                    .WithMessage("DeltaRequired")
                    .WithState(x => MessageType.Warning);

                // Must always returns false here, so the rule produces its info message whenever
                // the message text is not blank.
                RuleFor(x => x.WeightAppliedMessage)
                    .Must((vm, _) => false)
                    .WithMessage("{0}", vm => vm.WeightAppliedMessage)
                    .WithState(x => MessageType.Info)
                    .When(x => !string.IsNullOrWhiteSpace(x.WeightAppliedMessage));

                // Also always fails, which shows the load hint as info for every scale type except
                // the hanger.
                RuleFor(x => x.WeightAppliedMessage)
                    .Must((vm, _) => false)
                    .WithMessage("WeightBetween1And10E")
                    .WithState(x => MessageType.Info)
                    .When(x => !x.IsHangerSelected);
            }
        }
    }
}
