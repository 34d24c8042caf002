/*
 * Abstract view model for one eccentricity test, bound by its 1-based Position to an entry in the
 * certificate's Eccentricity.Tests list. The constructor attaches or creates that test, sets the
 * starting weight from the device ranges, and builds the accuracy-of-zero child through a factory,
 * subscribing to its change events. Changing Method or WeightApplied rebuilds or updates the
 * Readings collection. Readings report result changes back here, where they raise failure and
 * message notifications. Restore copies the stored test into the view model, while Save and
 * SaveTestProperties write it back and record failures. Subclasses supply the reading items, the
 * platter image and the calculation object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.Common;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;


namespace NorreRo.FLV.ViewModels.Tests
{
    public abstract class EccentricityTestBaseViewModel : FLVBaseTestViewModel, IEccentricityTestViewModel, IEccentricityMpeCalculationData,
        IDeviceRangesDependent
    {
        /// <summary>
        /// Kept from the constructor argument; message refresh goes through the inherited
        /// BaseViewModel property instead.
        /// </summary>
        private readonly FLVBaseTestRunViewModel _baseViewModel;
        /// <summary>
        /// Backing field for WeightApplied; its setter decides when readings are reset or
        /// overwritten, so subclasses should assign through the property.
        /// </summary>
        protected double _weightApplied;
        private int _currentReading;
        private string _platterImageUri;
        private int _platterImageHeight;
        public abstract bool ScaleAndMethodSelected { get; }
        protected abstract string WeightAppliedMessage { get; }
        
        protected EccentricityTest CurrentTest { get; set; }
        protected IEccentricityCalculation Calculations { get; set; }
        public ObservableCollection<EccentricityReadingItem> Readings { get; } = new ObservableCollection<EccentricityReadingItem>();
        protected abstract EccentricityReadingItem CreateReading(int position);

        /// <summary>
        /// The order matters: CurrentTest must exist before anything reads it, Methods must exist
        /// before UpdateLists retranslates them, and Verification is set before
        /// InitializeRangesAndWeight assigns WeightApplied, which raises the increment and
        /// decrement that return it. Readings are still empty here, so that assignment never
        /// prompts.
        /// </summary>
        protected EccentricityTestBaseViewModel(FLVBaseTestRunViewModel baseViewModel, int position,
            Func<EccentricityTestBaseViewModel, string, EccentricityAccuracyOfZeroViewModelBase> accuracyOfZeroFactory) : base(baseViewModel, position)
        {
            _baseViewModel = baseViewModel;
            SetCurrentTest();
            Methods = this.ListItems(FlvTestMethod.Substitution, FlvTestMethod.Shift);
            UpdateLists();
            // The verification interval at zero load becomes the step returned by
            // WeightAppliedIncrement and WeightAppliedDecrement.
            Verification = CurrentCertificate.Device.GetVerification(0d);
            InitializeRangesAndWeight();
            // The factory receives this view model and the translated label for the
            // accuracy-of-zero section.
            AccuracyOfZero = accuracyOfZeroFactory(this, Translations["AccuracyOfZeroSetting"]);
            AddAccuracyOfZeroEventsHandling(AccuracyOfZero);
        }

        #region RangesAndWeight

        public bool IsDeltaRangeRule => CurrentCertificate.Device.IsDeltaRange();
        public Range LastRange { get; protected set; }
        public Range CurrentTestRange { get; protected set; }

        public Range CurrentWeightRange => GetWeightRange(WeightApplied);
        public Range FinestRange => CurrentCertificate.Device.GetRange(RangeOption.FinestRange);

        /// <summary>
        /// A multi-range device tests the range tied to this Position; other devices use the range
        /// that contains the applied weight.
        /// </summary>
        public override Range CurrentRange
        {
            get { return IsMultiRange ? CurrentTestRange : CurrentWeightRange; }
        }

        public Range GetWeightRange(double weightApplied)
        {
            return CurrentCertificate.Device.GetRangeByLoad(weightApplied);
        }

        /// <summary>
        /// Position is 1-based, so Position 2 takes Ranges[1]; if Position exceeds the range count,
        /// CurrentTestRange keeps its previous value. The default weight is a third of the coarsest
        /// range's capacity (1500 gives 500), rounded against the verification interval of the
        /// range that holds that load, which can be finer than the coarsest range's interval.
        /// </summary>
        protected virtual void InitializeRangesAndWeight()
        {
            if (Position <= CurrentCertificate.Device.Ranges.Count)
            {
                CurrentTestRange = CurrentCertificate.Device.Ranges[Position - 1];
            }
            LastRange = CurrentCertificate.Device.GetRange(RangeOption.CoarsestRange);
            var newWeightApplied = (double)LastRange.MaxCapacity / 3;
            var weightRange = CurrentCertificate.Device.GetRangeByLoad(newWeightApplied);
            WeightApplied = newWeightApplied.RoundToNearestCeiling((double)weightRange.Verification);
        }

        #endregion

        #region ReadingFields

        public int CurrentReading
        {
            get { return _currentReading; }
            // UpdatePlatterImage runs only when the value actually changes, so assigning the same
            // position does not redraw.
            set
            {
                var prev = _currentReading;
                _currentReading = value;
                if (prev != _currentReading)
                {
                    UpdatePlatterImage();
                }
            }
        }
        #endregion

        /// <summary>
        /// Called from the Method setter so the accuracy-of-zero child always uses the same method,
        /// or null when none is selected.
        /// </summary>
        protected virtual void UpdateAccuracyOfZeroMethod(FlvTestMethod? method)
        {
            AccuracyOfZero.Method = method;
        }

        #region Aoz

        IAccuracyOfZero IEccentricityTestViewModel.AccuracyOfZero => AccuracyOfZero;

        public EccentricityAccuracyOfZeroViewModelBase AccuracyOfZero { get; }
        #endregion

        #region Main fields

        public virtual int? PlatterPoints { get; set; }
        #endregion
        
        public IEnumerable<EnumListItem<FlvTestMethod>> Methods { get; }
        private EnumListItem<FlvTestMethod> _method;
        protected bool _skipResetWeightAppliedWarning = false;

        /// <summary>
        /// Dependent properties are raised on every assignment. While TranslationsChanged runs,
        /// translationChange is true, so a Method reassignment during retranslation keeps the
        /// readings already entered instead of regenerating them.
        /// </summary>
        public virtual EnumListItem<FlvTestMethod> Method
        {
            get { return _method; }
            set
            {
                _method = value;
                UpdateAccuracyOfZeroMethod(value?.Value);
                RaisePropertyChanged(nameof(Method));
                RaisePropertyChanged(nameof(Result));
                RaisePropertyChanged(nameof(ScaleAndMethodSelected));
                RaisePropertyChanged(nameof(DeltaVisible));
                if (!translationChange)
                {
                    ResetReadings();
                }
            }
        }

        #region Weight applied

        /// <summary>
        /// The lower bound is the verification interval of the finest range; the upper bound is the
        /// coarsest range's capacity.
        /// </summary>
        public virtual double WeightAppliedMin => CurrentCertificate.Device.GetVerification(RangeOption.FinestRange);

        public virtual double WeightAppliedMax => LastRange.MaxCapacity;

        public virtual double WeightApplied
        {
            get { return _weightApplied; }
            // Only the lower bound is checked here; a value below it is dropped without any
            // notification. WeightAppliedInRange checks both bounds.
            set
            {
                if (value < WeightAppliedMin)
                {
                    return;
                }
                var shouldReset = false;
                // Any reading whose indication no longer matches the current weight counts as
                // user-entered data, so changing the weight must either discard it or be refused.
                if (Readings.Any(x=> !PRIRONOR.Certificates.Common.Utils.Extensions.AlmostEqual(x.Indication, _weightApplied)))
                {
                    if (_skipResetWeightAppliedWarning)
                    {
                        shouldReset = true;
                    }
                    else
                    {
                        // shouldReset is read right after this call, so the readings are reset
                        // only if the confirm callback has already run by then.
                        ScreenEventManager.RaiseVerifyChange(Translations["WeightAppliedResetIndicationsWarning"],
                            () => { shouldReset = true; }, () => { shouldReset = false; }, false);
                    }
                    if (shouldReset)
                    {
                        _weightApplied = value;
                        ResetReadings();
                    }
                    else
                    {
                        // On refusal the old value is re-announced so a bound editor shows it
                        // again, and the lists and MPE are left untouched.
                        RaisePropertyChanged(nameof(WeightApplied));
                        return;
                    }
                }
                else
                {
                    _weightApplied = value;
                    // Untouched readings follow the weight: with all readings at 500, setting 600
                    // makes every indication 600.
                    Readings.ForEach(x=>x.Indication = WeightApplied);
                }
                UpdateLists();
                RaisePropertyChanged(nameof(WeightApplied));
                RaisePropertyChanged(nameof(MPE));
                RaisePropertyChanged(nameof(MpeFormat));
                RaisePropertyChanged(nameof(WeightAppliedIncrement));
                RaisePropertyChanged(nameof(WeightAppliedDecrement));
                RefreshReadings();
            }
        }

        public virtual double WeightAppliedIncrement => Verification;

        public virtual double WeightAppliedDecrement => Verification;

        #endregion

        #region Functional fields

        public double MPE => Calculations.MPE;
        public string MpeFormat => Calculations.MpeFormat;
        public bool IsPeriodicInspection => CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Periodic;
        public bool IsMultiRange => CurrentCertificate?.Device?.InstrumentType == RangeType.MultiRange;
        public bool IsMultiInterval => CurrentCertificate?.Device?.InstrumentType == RangeType.MultiInterval;
        public string CertificateDeviceClass => CurrentCertificate.Device.Class;
        public bool DeltaVisible => AccuracyOfZero?.DeltaVisible ?? false;
        #endregion

        #region ResultFields

        public IndicationResult? Result => Calculations.Result;
        #endregion

        #region DisplayFields

        /// <summary>
        /// Formatted with one more decimal than the verification interval of the range for the
        /// applied weight: an interval of 0.1 gives a format built from 0.01.
        /// </summary>
        public string FormattedRange => CurrentWeightRange == null || !Range.HasValue
            ? null
            : Range.Value.ToString(((double)CurrentWeightRange.Verification / 10).GetFormatString());
        /// <summary>
        /// Raises every value that depends on indications, then refreshes each reading and the
        /// message list, including the parent's messages.
        /// </summary>
        public void OnReadingChanged()
        {
            RaisePropertyChanged(nameof(FormattedRange));
            RaisePropertyChanged(nameof(Result));
            RaisePropertyChanged(nameof(IsTestFailed));
            RaisePropertyChanged(nameof(IsFocusValid));
            RefreshReadings();
            RefreshMessages();
        }

        #endregion

        #region SetterOnlyFields

        public string Unit => CurrentCertificate.Device.UnitOfMeasure;
        /// <summary>
        /// The spread of the entered indications, ignoring blanks: 500.0, 500.2 and 499.9 give 0.3.
        /// It is null when there are no readings or none has a value.
        /// </summary>
        public double? Range
        {
            get
            {
                if (!Readings.Any())
                {
                    return null;
                }

                if (Readings.All(r => !r.Indication.HasValue))
                {
                    return null;
                }

                var indications = Readings.Where(r => r.Indication.HasValue).Select(r => r.Indication.Value).ToList();
                return indications.Max() - indications.Min();
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Both bounds are inclusive, with AlmostEqual so that floating-point noise at a bound
        /// still passes.
        /// </summary>
        public bool WeightAppliedInRange(double load)
        {
            return (load.AlmostEqual(WeightAppliedMin) || load > WeightAppliedMin) && (load.AlmostEqual(WeightAppliedMax) || load < WeightAppliedMax);
        }

        public bool AnyReadingsFailed => Readings.Any(x => x.Result == IndicationResult.Fail);

        public bool NoneReadingFailed => !AnyReadingsFailed;

        public bool AoZFailed => AccuracyOfZero.ResultAoz == IndicationResult.Fail;

        public bool NoneTestFailed => NoneReadingFailed && !AoZFailed;

        /// <summary>
        /// Blank or whitespace input counts as valid; anything else must parse as a double in the
        /// current culture.
        /// </summary>
        public bool IsNumericOrEmpty(string val)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                return true;
            }
            double d;
            return double.TryParse(val, out d);
        }

        /// <summary>
        /// True when val is not a whole multiple of the readability. With a readability of 0.5,
        /// 1.25 gives a ratio of 2.5 and returns true, while 1.5 gives 3 and returns false.
        /// Multi-range devices use the test range's readability, or 1 if it has none.
        /// </summary>
        public bool IsFinerThanReadability(double val)
        {
            double readability;
            if (!IsMultiRange)
            {
                readability = CurrentCertificate.Device.GetReadability(val);
            }
            else
            {
                var weightApplied = CurrentTestRange.Readability;
                readability = weightApplied != null ? weightApplied.ActualValue : 1;
            }
            var ratio = val/readability;
            return !ratio.AlmostEqual(Math.Round(ratio));
        }

        public bool HasReadings => Readings.Any();
        #endregion

        /// <summary>
        /// Handlers are detached before Clear so discarded readings no longer raise into this view
        /// model. No readings are created when Method or PlatterPoints is null, since comparing
        /// with a null int? is false. The new readings are numbered from 1.
        /// </summary>
        protected virtual void ResetReadings()
        {
            foreach (var reading in Readings)
            {
                reading.PropertyChanged -= Reading_PropertyChanged;
                reading.ResultChanged -= Reading_ResultChanged;
            }
            Readings.Clear();
            if (Method != null)
            {
                for (var i = 0; i < PlatterPoints; i++)
                {
                    var reading = CreateReading(i + 1);
                    reading.PropertyChanged += Reading_PropertyChanged;
                    reading.ResultChanged += Reading_ResultChanged;
                    Readings.Add(reading);
                }
            }
            RaisePropertyChanged(nameof(Readings));
            RaisePropertyChanged(nameof(HasReadings));
            ResetFocus();
        }

        /// <summary>
        /// Empty hook that subclasses override to react to a reading's result.
        /// </summary>
        protected virtual void Reading_ResultChanged(object sender, IndicationResult? e)
        {
        }

        protected void RefreshReadings()
        {
            foreach (var reading in Readings)
            {
                reading.Refresh();
            }
        }

        /// <summary>
        /// Union also drops duplicate messages that appear both in the accuracy-of-zero child and
        /// in readings.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return AccuracyOfZero.Messages.Union(Readings.SelectMany(r => r.Messages));
        }

        private void Reading_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Result and RangeResult changes matter here, compared case-insensitively;
            // re-raising Readings tells bindings that an item's state changed.
            if (e.PropertyName.Equals(nameof(EccentricityReadingItem.Result), StringComparison.InvariantCultureIgnoreCase)
                || e.PropertyName.Equals("RangeResult",
                    StringComparison.InvariantCultureIgnoreCase))
            {
                RaisePropertyChanged(nameof(IsTestFailed));
                RaisePropertyChanged(nameof(Readings));
            }
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            // The flag stays set across the base call and UpdateLists so that the Method setter
            // skips ResetReadings during retranslation.
            translationChange = true;
            base.TranslationsChanged(translations);
            if (Translations != null)
            {
                UpdateLists();
            }
            translationChange = false;
        }

        protected virtual void UpdateLists()
        {
            Retranslate(Methods);
        }

        public override void Restore()
        {
            // The test state is restored before the base restore runs.
            RestoreTest();
            base.Restore();
        }

        protected virtual void RestoreTest()
        {
            SetCurrentTest();
            // If the stored method is not in Methods this yields null. The Method setter may build
            // placeholder readings; these are replaced below.
            Method = Methods.FirstOrDefault(x => x.Value == CurrentTest.Method);
            AccuracyOfZero.WeightAppliedAoz = CurrentTest.WeightAppliedAoz?.ActualValue ?? 0;
            AccuracyOfZero.IndicationAoz = CurrentTest.IndicationAoz;
            AccuracyOfZero.DeltaAoz = CurrentTest.DeltaAoz;
            // This goes through the setter, so a stored weight below WeightAppliedMin is ignored
            // and the default weight stays.
            WeightApplied = CurrentTest.WeightApplied.ActualValue;

            foreach (var reading in Readings)
            {
                reading.PropertyChanged -= Reading_PropertyChanged;
                reading.ResultChanged -= Reading_ResultChanged;
            }
            Readings.Clear();
            // The number of restored readings follows the stored readings, not PlatterPoints,
            // because only readings with a result are saved.
            for (var i = 0; i < CurrentTest.Readings.Count; i++)
            {
                var reading = CreateReading(i + 1);
                reading.PropertyChanged += Reading_PropertyChanged;
                reading.ResultChanged += Reading_ResultChanged;
                reading.Restore(CurrentTest.Readings[i]);
                Readings.Add(reading);
            }
        }

        public virtual bool IsTestFailed => AccuracyOfZero.ResultAoz == IndicationResult.Fail || Readings.Any(x => x.Result == IndicationResult.Fail);

        public override bool IsFailed => IsTestFailed;

        /// <summary>
        /// The test is first put back into the certificate list, so saving still works after
        /// CurrentTest was replaced. Only readings with a result are counted and stored.
        /// </summary>
        public virtual void SaveTestProperties()
        {
            EnsureCertificateTestSet();
            CurrentTest.NumberOfPerformedTests = Readings?.Count(r => r.Result != null);
            CurrentTest.Method = Method?.Value;
            SaveAccuracyOfZeroProperties();
            CurrentTest.PlatterPoints = PlatterPoints;
            CurrentTest.Mpe = MPE;
            CurrentTest.WeightApplied = WeightApplied;
            CurrentTest.Result = Result;
            CurrentTest.Readings = Readings.Select(x => x.GetReading()).Where(x => x.Result != null).ToList();
            CurrentTest.Range = Range;
            if (Range != null)
            {
                // Range is assigned from the nullable spread first; its Format is then set from
                // that same value.
                CurrentTest.Range.Format = Range.Value.GetFormatString();
            }
        }

        /// <summary>
        /// Each accuracy-of-zero value is written to both the Aoz and the Aosaz fields of the test.
        /// </summary>
        protected virtual void SaveAccuracyOfZeroProperties()
        {
            CurrentTest.WeightAppliedAoz = AccuracyOfZero.WeightAppliedAoz;
            CurrentTest.MpeAoz = AccuracyOfZero.MpeAoz;
            CurrentTest.IndicationAoz = AccuracyOfZero.IndicationAoz;
            CurrentTest.DeltaAoz = AccuracyOfZero.DeltaAoz;
            CurrentTest.ErrorAoz = AccuracyOfZero.ErrorAoz;
            CurrentTest.ResultAoz = AccuracyOfZero.ResultAoz;
            CurrentTest.WeightAppliedAosaz = AccuracyOfZero.WeightAppliedAoz;
            CurrentTest.MpeAosaz = AccuracyOfZero.MpeAoz;
            CurrentTest.IndicationAosaz = AccuracyOfZero.IndicationAoz;
            CurrentTest.DeltaAosaz = AccuracyOfZero.DeltaAoz;
            CurrentTest.ErrorAosaz = AccuracyOfZero.ErrorAoz;
            CurrentTest.ResultAosaz = AccuracyOfZero.ResultAoz;
        }

        protected bool translationChange;

        public override void Save()
        {
            SaveTestProperties();
            // Earlier failures for this screen are removed first, so repeated saves do not stack
            // duplicates.
            CurrentCertificate.Failures.RemoveAll(x => x.Screen == TestScreenName);
            // TestPointFailed is added only when some reading failed and the overall Result is
            // also Fail.
            if (Readings.Any(x => x.Result == IndicationResult.Fail
                                  && Result == IndicationResult.Fail))
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = TestScreenName, Message = "TestPointFailed" });
            }
            if (ShouldAddAccuracyOfZeroFailures())
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = TestScreenName, Message = "AoZFailed" });
            }
        }

        /// <summary>
        /// Subclasses can override when an accuracy-of-zero failure is recorded.
        /// </summary>
        protected virtual bool ShouldAddAccuracyOfZeroFailures()
        {
            return AccuracyOfZero.ResultAoz == IndicationResult.Fail;
        }

        #region CurrentTestInitializationMethods

        protected virtual void InitializeNewCurrentTest()
        {
            CurrentTest = new EccentricityTest();
        }

        /// <summary>
        /// With Tests.Count 1 and Position 2, a new test is created and appended at index 1;
        /// otherwise the existing entry at Position - 1 is reused.
        /// </summary>
        private void SetCurrentTest()
        {
            if (CurrentCertificate.Eccentricity.Tests.Count < Position)
            {
                InitializeNewCurrentTest();
                CurrentCertificate.Eccentricity.Tests.Add(CurrentTest);
            }
            else
            {
                CurrentTest = CurrentCertificate.Eccentricity.Tests[Position - 1];
            }
        }

        /// <summary>
        /// Puts CurrentTest back into the list if it is missing, by replacing the entry at Position
        /// - 1 or by appending when the list is too short.
        /// </summary>
        protected void EnsureCertificateTestSet()
        {
            if (!CurrentCertificate.Eccentricity.Tests.Contains(CurrentTest))
            {
                if (CurrentCertificate.Eccentricity.Tests.Count >= Position)
                {
                    CurrentCertificate.Eccentricity.Tests[Position - 1] = CurrentTest;
                }
                else
                {
                    CurrentCertificate.Eccentricity.Tests.Add(CurrentTest);
                }
            }
        }
        #endregion

        #region impage

        public string PlatterImageUri
        {
            get { return _platterImageUri; }
            set
            {
                _platterImageUri = value;
                RaisePropertyChanged(nameof(PlatterImageUri));
            }
        }
        
        public int PlatterImageHeight
        {
            get { return _platterImageHeight; }
            set
            {
                _platterImageHeight = value;
                RaisePropertyChanged(nameof(PlatterImageHeight));
            }
        }
        protected abstract void UpdatePlatterImage();

        #endregion

        /// <summary>
        /// Paired with RemoveAccuracyOfZeroEventsHandling, which Dispose calls to detach the same
        /// three handlers.
        /// </summary>
        protected void AddAccuracyOfZeroEventsHandling(EccentricityAccuracyOfZeroViewModelBase aoz)
        {
            aoz.DeltaAoZChanged += AccuracyOfZeroOnDeltaAoZChanged;
            aoz.IndicationAoZChanged += AccuracyOfZeroOnIndicationAoZChanged;
            aoz.WeightAppliedAoZChanged += AccuracyOfZeroOnWeightAppliedAoZChanged;
        }

        protected void RemoveAccuracyOfZeroEventsHandling(EccentricityAccuracyOfZeroViewModelBase aoz)
        {
            aoz.DeltaAoZChanged -= AccuracyOfZeroOnDeltaAoZChanged;
            aoz.IndicationAoZChanged -= AccuracyOfZeroOnIndicationAoZChanged;
            aoz.WeightAppliedAoZChanged -= AccuracyOfZeroOnWeightAppliedAoZChanged;
        }

        private void AccuracyOfZeroOnWeightAppliedAoZChanged(object sender, EventArgs e)
        {
            RefreshMessages();
        }

        /// <summary>
        /// A new zero indication can change the overall result and the readings' evaluation, so
        /// both are refreshed along with messages.
        /// </summary>
        private void AccuracyOfZeroOnIndicationAoZChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(Result));
            RefreshReadings();
            RefreshMessages();
        }
        private void AccuracyOfZeroOnDeltaAoZChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(Result));
            RefreshReadings();
            RefreshMessages();
        }

        /// <summary>
        /// The parent run view model also refreshes, so its aggregated messages stay in step with
        /// this test.
        /// </summary>
        public override void RefreshMessages()
        {
            base.RefreshMessages();
            BaseViewModel.RefreshMessages();
        }
        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        /// <summary>
        /// Handlers are detached only on an explicit Dispose, not on a finalizer pass.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (!isDisposing)
            {
                return;
            }
            RemoveAccuracyOfZeroEventsHandling(AccuracyOfZero);
        }

        /// <summary>
        /// Always valid; failures are reported through IsFailed and the message list instead.
        /// </summary>
        public override bool IsValid => true;

        /// <summary>
        /// True when there are no readings or when any reading still lacks a result.
        /// </summary>
        public bool AnyReadingsWithEmptyResult => !Readings.IsNotNullOrEmpty() || Readings.Any(x => x.Result == null);
    }
}
