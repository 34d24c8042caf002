/*
 * Drives a screen of extra scale tests: a set of pass, fail or N/A selections, a test method, an
 * applied weight and one tare-accuracy entry per range. The constructor builds the option lists,
 * picks the range that bounds the applied weight and hooks the screen-entry event.
 * InitializeViewModel then sets default selections and either fills everything from the
 * certificate's stored results or creates fresh accuracy entries. The Method and WeightApplied
 * setters push their values into the manual and preset tare of each accuracy entry. Save rebuilds
 * the stored results and replaces this screen's failure records on the certificate.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using ISFS.WPF.Core.ViewModels;

#endregion

namespace NorreRo.FLV.ViewModels
{
    public class OtherTestsViewModel : FLVBaseViewModel
    {
        private bool _isFocusValid; 
        private string _additionalTestPerformed;
        private EnumListItem<OptionalPassFail> _discrimination;
        private EnumListItem<OptionalPassFail> _stabilityOfEquilibrium;
        private EnumListItem<OptionalPassFail> _priceComputing;
        private EnumListItem<OptionalPassFail> _ticketConformity;
        private EnumListItem<OptionalPassFail> _printBelowCapacity;
        private EnumListItem<OptionalPassFail> _cancellationOfArticles;
        private EnumListItem<OptionalPassFail> _nonWeighedArticles;
        private EnumListItem<OptionalPassFail> _ticketMatch;
        private EnumListItem<OptionalPassFail> _minSensitivity;
        private EnumListItem<FlvTestMethod> _method;
        private double _weightApplied;
        /// <summary>
        /// Upper tare bound, taken from the maximum capacity of the finer range.
        /// </summary>
        public double TareMax => CurrentCertificate.Device.GetMaxCapacity(RangeOption.Finer);
        /// <summary>
        /// Lower tare bound, taken from the device's verification value.
        /// </summary>
        public double TareMin => CurrentCertificate.Device.GetVerification();
        /// <summary>
        /// Negated bound for negative tare entry; a TareMax of 15 gives -15.
        /// </summary>
        public double TareMaxNegative => -1.0 * TareMax;
        public double TareMinNegative => -1.0 * TareMin;
        /// <summary>
        /// Assigned once, in InitializeLastRangeAndWeight; it supplies WeightAppliedMax and the
        /// default applied weight.
        /// </summary>
        public Range LastRange { get; protected set; }
        /// <summary>
        /// True only while TranslationsChanged runs, so an override of UpdateLists can tell a
        /// translation refresh from a weight change.
        /// </summary>
        protected bool translationChange;

        #region Constructors
        /// <summary>
        /// Leaves Methods, PassFailNAOptions, Accuracies and LastRange unset; the null checks on
        /// Accuracies in the Method and WeightApplied setters cover instances built this way.
        /// </summary>
        public OtherTestsViewModel()
        {

        }

        public IEnumerable<EnumListItem<FlvTestMethod>> Methods { get; }

        /// <summary>
        /// Delta is shown while no method is chosen or when the method is Electronic; NotApplicable
        /// hides it.
        /// </summary>
        public bool DeltaVisible => Method == null || Method.Value== FlvTestMethod.Electronic;

        /// <summary>
        /// Saving here records the failure entries that Save derives from the current selections.
        /// </summary>
        public override void FailScreen()
        {
            Save();
        }

        /// <summary>
        /// Setting the method also raises ScaleAndMethodSelected, which is computed from Method,
        /// and copies the raw enum value, or null, into the manual and preset tare of every
        /// accuracy entry.
        /// </summary>
        public virtual EnumListItem<FlvTestMethod> Method
        {
            get => _method;
            set
            {
                _method = value;
                RaisePropertyChanged(()=> Method);
                RaisePropertyChanged(()=> ScaleAndMethodSelected);

                if (Accuracies != null && Accuracies.Count > 0)
                {
                    foreach (var acc in Accuracies)
                    {
                        acc.ManualTare.Method = value?.Value;
                        acc.PresetTare.Method = value?.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Dual range types use the device's default range; every other type uses the finer range.
        /// The default weight is a third of that range's maximum capacity rounded to its
        /// verification precision, so a maximum of 30 gives 10 before rounding.
        /// </summary>
        protected virtual void InitializeLastRangeAndWeight()
        {
            switch (CurrentCertificate.Device.InstrumentType)
            {
                case RangeType.DualMultiRange:
                case RangeType.DualSingleRange:
                    LastRange = CurrentCertificate.Device.GetRange();
                    break;

                default:
                    LastRange = CurrentCertificate.Device.GetRange(RangeOption.Finer);
                    break;
            }
            // Goes through the WeightApplied setter, which calls UpdateLists and therefore needs
            // Methods already built; Accuracies is still null here, so nothing is pushed to
            // accuracy entries.
            WeightApplied = ((double)LastRange.MaxCapacity / 3d).RoundToNearestPrecision((double)LastRange.Verification);
        }

        public double WeightAppliedMax =>(double)LastRange.MaxCapacity;
        /// <summary>
        /// Verification of the default range, or 0 when it has none; the WeightApplied setter uses
        /// it as its floor.
        /// </summary>
        public double WeightAppliedMin => CurrentCertificate.Device.GetRange().Verification?.ActualValue ?? 0;
        /// <summary>
        /// Virtual hook, called after each accepted weight change and after translations change;
        /// here it only re-translates the method labels.
        /// </summary>
        protected virtual void UpdateLists()
        {
            Retranslate(Methods);
        }
        /// <summary>
        /// Values below WeightAppliedMin are dropped without raising a change, so the field keeps
        /// its previous value; there is no check against WeightAppliedMax. An accepted value is
        /// copied into the manual and preset tare of every accuracy entry.
        /// </summary>
        public double WeightApplied
        {
            get => _weightApplied;
            set
            {
                if (value < WeightAppliedMin)
                {
                    return;
                }
                _weightApplied = value;
                UpdateLists();
                RaisePropertyChanged(() => WeightApplied);

                if (Accuracies != null && Accuracies.Count > 0)
                {
                    foreach (var acc in Accuracies)
                    {
                        acc.ManualTare.WeightApplied = value;
                        acc.PresetTare.WeightApplied = value;
                    }
                }
            }
        }
        public bool ScaleAndMethodSelected => Method != null;
        public OtherTestsViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);

            // Must come before InitializeLastRangeAndWeight, whose weight assignment calls
            // UpdateLists on Methods.
            Methods = ListItems<FlvTestMethod>(FlvTestMethod.Electronic, FlvTestMethod.NotApplicable);
            InitializeLastRangeAndWeight();
            OnEntering += OtherTestsViewModel_OnEntering;

            // The Pass/Fail/N/A choices are built from every value the enum's string-value table
            // lists.
            PassFailNAOptions = EnumListItems<OptionalPassFail>(
                Extensions.GetEnumStringValues(typeof(OptionalPassFail)).Select( 
                x => (OptionalPassFail) x.Key));
            // Stays empty until InitializeViewModel or a restore fills it.
            Accuracies = new ObservableCollection<OtherTestsAccuracy>();

            UpdateLists();
        }

        public override FLVScreen ScreenType => FLVScreen.OtherTests;

        /// <summary>
        /// Override with additional check for valid accuracies
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // While heading to the decision screen, the accuracy entries are not checked;
                // otherwise each one must be valid.
                if (base.IsValid)
                {
                    return GoingToDecision || Accuracies.All(x => x.IsValid);
                }

                return false;
            }
        }

        /// <summary>
        /// A decision is offered when any tare test failed or any selection is Fail.
        /// </summary>
        public override bool CanDecide => Accuracies.Any(x => x.IsTestFailed) || IsOtherTestFailed;

        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            // Change notification is raised on every set, but validation runs only when the value
            // really changes.
            set
            {
                var cur = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(()=>IsFocusValid);
                if (cur != value)
                    ValidateProperty(() => IsFocusValid);
            }
        }

        public ObservableCollection<OtherTestsAccuracy> Accuracies { get;  }

        public IEnumerable<EnumListItem<OptionalPassFail>> PassFailNAOptions { get; }

        #endregion

        /// <summary>
        /// Passes the translation update down to each accuracy entry after the base update.
        /// </summary>
        public override void UpdateTranslations(bool initialLoad = false)
        {
            base.UpdateTranslations(initialLoad);

            foreach (var acc in Accuracies)
            {
                acc.UpdateTranslations(initialLoad);
            }
        }

        /// <summary>
        /// The flag brackets both the base call and UpdateLists; lists are refreshed only when
        /// translations are present.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            translationChange = true;
            base.TranslationsChanged(translations);
            if (Translations != null)
            {
                UpdateLists();
            }

            translationChange = false;
        }

        /// <summary>
        /// Discrimination and MinSensitivity always start at N/A; StabilityOfEquilibrium starts at
        /// N/A only for first, periodic and repeat verification and is left as it was for other
        /// inspection types. A restore from stored results then overwrites these defaults, possibly
        /// with null.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            Discrimination = PassFailNAOptions.First(x => x.Value == OptionalPassFail.Na);
            MinSensitivity = PassFailNAOptions.First(x => x.Value == OptionalPassFail.Na);
            if (CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.FirstVerification 
                || CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.PeriodicVerification
                || CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.RepeatVerification
                )
            {
                StabilityOfEquilibrium =  PassFailNAOptions
                    .FirstOrDefault(o => o.Value == OptionalPassFail.Na);
            }

            // Certificates imported from another certificate, unless imported by quick repair,
            // take their values from the stored results; when those results are null nothing is
            // loaded and the accuracy list keeps its current contents.
            if (CurrentCertificate.ImportedFromOtherCert && !CurrentCertificate.ImportedFromQuickRepair)
            {
                InitValuesFromAsFound();
            }
            else
            {
                Accuracies.Clear();
                if (CurrentCertificate.Device.InstrumentType == RangeType.MultiInterval)
                {
                    // One entry per range for multi-interval devices: order ids are 1-based while
                    // the range list is 0-based, so three ranges give ids 1, 2 and 3 for Ranges[0]
                    // to Ranges[2].
                    for (var rangeIndex = 1; rangeIndex <= CurrentCertificate.Device.Ranges.Count; rangeIndex++)
                    {
                        var testAccuracy =
                            new OtherTestsAccuracy(this, CurrentCertificate.Device.Ranges[rangeIndex-1], rangeIndex);
                        Accuracies.Add(testAccuracy);
                    }
                }
                else
                {
                    var testAccuracy =
                        new OtherTestsAccuracy(this, CurrentCertificate.Device.GetRange(), 1);
                    Accuracies.Add(testAccuracy);
                }
            }

            // Each entry is initialised only after the whole list is built, on both paths.
            foreach (var acc in Accuracies)
                acc.InitializeViewModel();

        }

        /// <summary>
        /// Runs on every entry to the screen and overwrites whatever these selections held,
        /// including restored values. Without printer usage PrintBelowCapacity becomes N/A; with it
        /// the choice is cleared to null.
        /// </summary>
        void OtherTestsViewModel_OnEntering()
        {
            PrintBelowCapacity = !CurrentCertificate.DeviceUseRun.Usage.HasFlag(DeviceUsages.Printer) ? 
                PassFailNAOptions.FirstOrDefault(o => o.Value == OptionalPassFail.Na):null;
            // The chained assignment gives the three price-related selections one value: null when
            // the device is used for price computing, N/A otherwise.
            NonWeighedArticles = (CancellationOfArticles = (PriceComputing = CurrentCertificate.DeviceUseRun.Usage.HasFlag(DeviceUsages.PriceComputing) 
               ? null : PassFailNAOptions.FirstOrDefault(o => o.Value == OptionalPassFail.Na)));
        }

        /// <summary>
        /// Re-translates the Pass/Fail/N/A labels so the bound lists show the new language.
        /// </summary>
        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            Retranslate(PassFailNAOptions);
        }

        public EnumListItem<OptionalPassFail> StabilityOfEquilibrium
        {
            get => _stabilityOfEquilibrium;
            set
            {
                _stabilityOfEquilibrium = value;
                RaisePropertyChanged(() => StabilityOfEquilibrium);
            }
        }
        public EnumListItem<OptionalPassFail> PriceComputing
        {
            get => _priceComputing;
            set
            {
                _priceComputing = value;
                RaisePropertyChanged(() => PriceComputing);
            }
        }
        public EnumListItem<OptionalPassFail> TicketConformity
        {
            get => _ticketConformity;
            set
            {
                _ticketConformity = value;
                RaisePropertyChanged(() => TicketConformity);
            }
        }
        public EnumListItem<OptionalPassFail> PrintBelowCapacity
        {
            get => _printBelowCapacity;
            set
            {
                _printBelowCapacity = value;
                RaisePropertyChanged(() => PrintBelowCapacity);
            }
        }
        public EnumListItem<OptionalPassFail> CancellationOfArticles
        {
            get => _cancellationOfArticles;
            set
            {
                _cancellationOfArticles = value;
                RaisePropertyChanged(() => CancellationOfArticles);
            }
        }
        public EnumListItem<OptionalPassFail> NonWeighedArticles
        {
            get => _nonWeighedArticles;
            set
            {
                _nonWeighedArticles = value;
                RaisePropertyChanged(() => NonWeighedArticles);
            }
        }
        public EnumListItem<OptionalPassFail> TicketMatch
        {
            get => _ticketMatch;
            set
            {
                _ticketMatch = value;
                RaisePropertyChanged(() => TicketMatch);
            }
        }
        public EnumListItem<OptionalPassFail> MinSensitivity
        {
            get => _minSensitivity;
            set
            {
                _minSensitivity = value;
                RaisePropertyChanged(() => MinSensitivity);
            }
        }
        public EnumListItem<OptionalPassFail> Discrimination
        {
            get => _discrimination;
            set
            {
                _discrimination = value;
                RaisePropertyChanged(() => Discrimination);
            }
        }
        public string AdditionalTestPerformed
        {
            get => _additionalTestPerformed;
            set
            {
                _additionalTestPerformed = value;
                RaisePropertyChanged(() => AdditionalTestPerformed);
            }
        }

        /// <summary>
        /// Reloads the screen only when the certificate holds stored results for it.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            if (CurrentCertificate?.OtherTests != null)
            {
                InitValuesFromAsFound();
            }
        }

        /// <summary>
        /// Method is set before the list is cleared, so its push reaches only the old entries; each
        /// new entry then takes its own tare methods from the stored record.
        /// </summary>
        private void InitValuesFromAsFound()
        {
            if (CurrentCertificate.OtherTests != null)
            {
                Method = Methods.FirstOrDefault(x => x.Value == CurrentCertificate.OtherTests.Method);
                Accuracies.Clear();
                if (CurrentCertificate.Device.InstrumentType == RangeType.MultiInterval)
                {
                    for (int i = 1; i <= CurrentCertificate.Device.Ranges.Count; i++)
                    {
                        var tareAccuracy =
                            CurrentCertificate.OtherTests.TareAccuracies.FirstOrDefault(t => t.OrderId == i);
                        var acc = new OtherTestsAccuracy(this, CurrentCertificate.Device.Ranges[i - 1], i);
                        InitializeAccuracy(acc, tareAccuracy);
                        Accuracies.Add(acc);

                    }
                }
                else
                {
                    // For single-range devices the first stored entry is used whatever its order
                    // id.
                    var tareAccuracy = CurrentCertificate.OtherTests.TareAccuracies.FirstOrDefault();
                    var acc = new OtherTestsAccuracy(this, CurrentCertificate.Device.GetRange(), 1);
                    InitializeAccuracy(acc, tareAccuracy);
                    Accuracies.Add(acc);
                }

                // Each lookup yields null when the stored value is null or not among the options.
                PriceComputing = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.PriceComputing);
                TicketConformity = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.TicketConformity);
                PrintBelowCapacity = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.PrintBelowCapacity);
                Discrimination = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.Discrimination);
                TicketMatch = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.TicketMatch);
                CancellationOfArticles = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.CancellationOfArticles);
                NonWeighedArticles = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.NonWeighedArticles);
                // A stored value that is not among the options, or a null one, leaves that
                // selection null.
                StabilityOfEquilibrium = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.StabilityOfEquilibrium);
                MinSensitivity = PassFailNAOptions.FirstOrDefault(y => y.Value == CurrentCertificate.OtherTests.MinSensivitiy);

                // Stored values are copied as they are, including the applied weights, which are
                // not checked against WeightAppliedMin.
                void InitializeAccuracy(OtherTestsAccuracy testAccuracy, TareAccuracy tareAccuracyModel)
                {
                    testAccuracy.ManualTare.WeightApplied = tareAccuracyModel?.ManualTareWeightApplied?.ActualValue ?? 0;
                    testAccuracy.ManualTare.Delta = tareAccuracyModel?.ManualTareDelta?.ActualValue ?? 0;
                    testAccuracy.ManualTare.Indication = tareAccuracyModel?.ManualTareIndication?.ActualValue ?? 0;
                    testAccuracy.ManualTare.NaChecked = tareAccuracyModel?.ManualTareChecked ?? false;
                    testAccuracy.ManualTare.Method = tareAccuracyModel?.ManualTareMethod;
                    testAccuracy.PresetTare.WeightApplied = tareAccuracyModel?.PresetTareWeightApplied?.ActualValue ?? 0;
                    testAccuracy.PresetTare.Delta = tareAccuracyModel?.PresetTareDelta?.ActualValue ?? 0;
                    testAccuracy.PresetTare.Indication = tareAccuracyModel?.PresetTareIndication?.ActualValue ?? 0;
                    testAccuracy.PresetTare.NaChecked = tareAccuracyModel?.PresetTareChecked ?? false;
                    testAccuracy.PresetTare.Method = tareAccuracyModel?.PresetTareMethod;
                }

                AdditionalTestPerformed = CurrentCertificate.OtherTests.AdditionalTestPerformed;
            }

        }
        /// <summary>
        /// True when any tare test failed, or when any of the nine selections, Discrimination
        /// included, is Fail. Null selections count as not failed, so it is false only when nothing
        /// at all failed.
        /// </summary>
        public bool IsOtherTestFailed
        {
            get
            {
                if (!(Accuracies
                .Any(acc => acc.PresetTare.Result == IndicationResult.Failed ||
                            acc.ManualTare.Result == IndicationResult.Failed)))
                {
                    if (!((_stabilityOfEquilibrium != null && _stabilityOfEquilibrium.Value == OptionalPassFail.Fail) ||
                          (_priceComputing != null && _priceComputing.Value == OptionalPassFail.Fail) ||
                          (_ticketConformity != null && _ticketConformity.Value == OptionalPassFail.Fail) ||
                          (_printBelowCapacity != null && _printBelowCapacity.Value == OptionalPassFail.Fail) ||
                          (_cancellationOfArticles != null && _cancellationOfArticles.Value == OptionalPassFail.Fail) ||
                          (_nonWeighedArticles != null && _nonWeighedArticles.Value == OptionalPassFail.Fail) ||
                          (_ticketMatch != null && _ticketMatch.Value == OptionalPassFail.Fail) ||
                          (_minSensitivity != null && _minSensitivity.Value == OptionalPassFail.Fail)) &&
                        !(_discrimination != null && _discrimination.Value == OptionalPassFail.Fail))
                        return false;
                }
                return true;
            }
           
        }

        /// <summary>
        /// The N/A flags are always stored; the measured values, results and methods for a tare
        /// kind are written only when that kind is not marked N/A, and otherwise keep the new
        /// record's defaults.
        /// </summary>
        TareAccuracy CreateTareAccuracy(OtherTestsAccuracy acc)
        {
            TareAccuracy tareAccuracy = new TareAccuracy();
            tareAccuracy.OrderId= acc.OrderId;
            tareAccuracy.ManualTareChecked = acc.ManualTare.NaChecked;
            tareAccuracy.PresetTareChecked = acc.PresetTare.NaChecked;
            if (!acc.ManualTare.NaChecked)
            {
                tareAccuracy.ManualTareMethod = acc.ManualTare.Method;
                tareAccuracy.ManualTareMPE = acc.ManualTare.Mpe;
                tareAccuracy.ManualTareDelta = acc.ManualTare.Delta;
                tareAccuracy.ManualTareError = acc.ManualTare.TareError;
                tareAccuracy.ManualTareIndication = acc.ManualTare.Indication;
                tareAccuracy.ManualTareWeightApplied = acc.ManualTare.WeightApplied;
                tareAccuracy.ManualTareResult = acc.ManualTare.Result; 
            }
            if (!acc.PresetTare.NaChecked)
            {
                tareAccuracy.PresetTareMethod = acc.PresetTare.Method;
                tareAccuracy.PresetTareMPE = acc.PresetTare.Mpe;
                tareAccuracy.PresetTareDelta = acc.PresetTare.Delta;
                tareAccuracy.PresetTareError = acc.PresetTare.TareError;
                tareAccuracy.PresetTareIndication = acc.PresetTare.Indication;
                tareAccuracy.PresetTareWeightApplied = acc.PresetTare.WeightApplied;
                tareAccuracy.PresetTareResult = acc.PresetTare.Result; 
            }

            return tareAccuracy;
        }

        /// <summary>
        /// Builds a fresh result record from the current state instead of editing the stored one,
        /// then rewrites this screen's failure list.
        /// </summary>
        protected override void Save()
        {
            base.Save();

            var otherTests = new OtherTests();
            otherTests.Method = Method?.Value;
            otherTests.TareAccuracies = new List<TareAccuracy>();
            foreach (var acc in Accuracies)
            {
                otherTests.TareAccuracies.Add(CreateTareAccuracy(acc));
            }
            otherTests.StabilityOfEquilibrium = StabilityOfEquilibrium?.Value;
            otherTests.PriceComputing = PriceComputing?.Value;
            otherTests.TicketConformity = TicketConformity?.Value;
            otherTests.PrintBelowCapacity = PrintBelowCapacity?.Value;
            otherTests.Discrimination = Discrimination?.Value;
            otherTests.TicketMatch = TicketMatch?.Value;
            otherTests.CancellationOfArticles = CancellationOfArticles?.Value;
            otherTests.NonWeighedArticles = NonWeighedArticles?.Value;
            otherTests.MinSensivitiy = MinSensitivity?.Value;
            otherTests.AdditionalTestPerformed = AdditionalTestPerformed;

            // Clearing this screen's earlier failures first keeps repeated saves from adding
            // duplicates.
            string examType = ScreenName;
            CurrentCertificate.Failures.RemoveAll(x => x.Screen == examType);

            // One failure is recorded per tare kind, not per range: manual tare failing on two
            // ranges still adds a single "ManualTare" entry.
            if (Accuracies.Any(acc => acc.ManualTare.Result == IndicationResult.Failed))
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "ManualTare" });
            }

            if (Accuracies.Any(acc => acc.PresetTare.Result == IndicationResult.Failed))
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "PresetTare" });
            }

            // Each selection set to Fail adds one failure named after it, matching the checks in
            // IsOtherTestFailed.
            if (_stabilityOfEquilibrium != null && _stabilityOfEquilibrium.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "StabilityOfEquilibrium" });
            }

            if (_priceComputing != null && _priceComputing.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "PriceComputing" });
            }

            if (_ticketConformity != null && _ticketConformity.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "TicketConformity" });
            }

            if (_printBelowCapacity != null && _printBelowCapacity.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "PrintBelowCapacity" });
            }

            if (_cancellationOfArticles != null && _cancellationOfArticles.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "CancellationOfArticles" });
            }

            if (_nonWeighedArticles != null && _nonWeighedArticles.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "NonWeighedArticles" });
            }

            if (_ticketMatch != null && _ticketMatch.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "TicketMatch" });
            }

            if (_minSensitivity != null && _minSensitivity.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "MinSensitivity" });
            }

            if (_discrimination != null && _discrimination.Value == OptionalPassFail.Fail)
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = examType, Message = "Discrimination" });
            }


            // The certificate gets the new record only after the failure list is rebuilt.
            CurrentCertificate.OtherTests = otherTests;
        }

        /// <summary>
        /// Both parent-update overrides do nothing on this screen.
        /// </summary>
        public override void UpdateParentErrors(){}

        public override void UpdateParentMessages(){}

        /// <summary>
        /// Messages come from the accuracy entries only, flattened into one sequence.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Accuracies.SelectMany(x => x.Messages);
        }

        /// <summary>
        /// Managed cleanup runs only for an explicit dispose; the header is disposed only when it
        /// implements IDisposable, then each accuracy entry is disposed.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (!isDisposing)
            {
                return;
            }

            (Header as IDisposable)?.Dispose();
            foreach (var ovm in Accuracies)
            {
                ovm.Dispose();
            }
        }
    }

}
