/*
 * Backs a certificate screen of service recommendations. Each yes/no, repair/replace/n.a. or
 * visit-frequency answer is held as an EnumListItem picked from one of three translated option
 * lists. InitializeViewModel creates those lists, copies the free-text recommendation from the
 * certificate and calls UpdateTranslationsLocal, which fills the lists and selects the items that
 * match the certificate's stored values. UpdateTranslationsLocal runs again whenever the shared
 * Translations collection changes. Save writes the selected values back to
 * CurrentCertificate.ServiceRecommendations, and ShouldDisplay decides whether the screen appears
 * at all.
 */
using NorreRo.CLV.Models;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Models;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Each answer property holds an item from the matching option list rather than a raw enum, so
    /// a bound list control can show the translated label. The enum itself is read from the item's
    /// Value.
    /// </summary>
    public class ServiceRecommendationsViewModel : CLVBaseViewModel
    {
        #region Private Properties

        /// <summary>
        /// Backing fields for the answers. Null means the question is unanswered, and
        /// UpdateTranslationsLocal also treats null as "take the certificate's stored value".
        /// </summary>
        private EnumListItem<YesNoOptions> _needsFoundationRepair;

        private EnumListItem<YesNoOptions> _needsGapCoverReplacement;

        private EnumListItem<YesNoOptions> _needsJackAndGrease;

        private EnumListItem<YesNoOptions> _needsPaintTouchup;

        private EnumListItem<YesNoOptions> _needsPowerWash;

        private EnumListItem<YesNoOptions> _needsSandblastAndPaint;

        private EnumListItem<YesNoOptions> _needsSteelWork;

        private EnumListItem<YesNoOptions> _needsOperatorTraining;

        /// <summary>
        /// Free text, loaded once in InitializeViewModel rather than in UpdateTranslationsLocal,
        /// since it has no translated options to rebuild.
        /// </summary>
        private string _otherRecommendation;

        private EnumListItem<YesNoOptions> _upgradeToPowerCellPDX;

        /// <summary>
        /// The scale component fields use the three-way Repair, Replace, Na list instead of yes/no.
        /// </summary>
        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _indicator;

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _junctionBox;

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _loadCellWiring;

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _loadCells;

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _printer;

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _scoreboard;

        private EnumListItem<YesNoOptions> _increasePreventativeMaintenanceVisits;

        private EnumListItem<YesNoOptions> _performComprehensivePreventativeMaintenance;

        /// <summary>
        /// Only copied to the certificate by Save while the increase-visits answer is Yes.
        /// </summary>
        private EnumListItem<ServiceRecommendationFrequencyOptions> _preventativeMaintenanceFrequency;

        #endregion

        #region Builder

        /// <summary>
        /// The base constructor has already run with the certificate and screen name before header
        /// and footer are given a reference to this view model.
        /// </summary>
        public ServiceRecommendationsViewModel(ICLVCertificate certificate, String screenName)
            : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Filled and refilled by UpdateTranslationsLocal. InitializeViewModel replaces whatever
        /// list is assigned with an ObservableCollection, so the Clear and Add calls reach the
        /// bound view.
        /// </summary>
        public IList<EnumListItem<ServiceRecommendationRepairReplaceOptions>> RepairReplaceOptions { get; set; }

        public IList<EnumListItem<ServiceRecommendationFrequencyOptions>> FrequencyOptions { get; set; }

        /// <summary>
        /// This property has the same name as the enum type, so inside the class the enum's members
        /// are written Models.YesNoOptions.Yes. A bare YesNoOptions.Yes would be looked up on this
        /// IList property instead.
        /// </summary>
        public IList<EnumListItem<YesNoOptions>> YesNoOptions { get; set; }

        #endregion

        #region Overrides

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The lists must exist before UpdateTranslationsLocal runs, because it calls Clear and
            // Add on them without null checks.
            RepairReplaceOptions = new ObservableCollection<EnumListItem<ServiceRecommendationRepairReplaceOptions>>();
            FrequencyOptions = new ObservableCollection<EnumListItem<ServiceRecommendationFrequencyOptions>>();
            YesNoOptions = new ObservableCollection<EnumListItem<YesNoOptions>>();

            OtherRecommendation = CurrentCertificate.ServiceRecommendations.OtherRecommendation;
            // Every answer property is still null at this point, so this first call takes each
            // answer from the certificate.
            UpdateTranslationsLocal();
            // Subscribed only after the first fill. Later changes to the translation set rebuild
            // the lists with new labels while keeping the user's current answers.
            Translations.CollectionChanged += TranslationsCollectionChanged;
        }

        protected override void Save()
        {
            base.Save();

            // ?.Value turns an unanswered question (null item) into a null stored value, so a
            // blank answer overwrites whatever the certificate held before.
            CurrentCertificate.ServiceRecommendations.NeedsJackAndGrease = NeedsJackAndGrease?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsPowerWash = NeedsPowerWash?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsSandblastAndPaint = NeedsSandblastAndPaint?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsPaintTouchup = NeedsPaintTouchup?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsGapCoverReplacement = NeedsGapCoverReplacement?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsFoundationRepair = NeedsFoundationRepair?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsSteelWork = NeedsSteelWork?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsOperatorTraining = NeedsOperatorTraining?.Value;

            //preventative maintenance
            CurrentCertificate.ServiceRecommendations.IncreasePreventativeMaintenanceVisits = IncreasePreventativeMaintenanceVisits?.Value;
            // Frequency is copied only when the visits answer is Yes. Example: visits No with
            // OnceAMonth selected leaves the certificate's previous frequency untouched, storing
            // neither OnceAMonth nor null.
            if (IncreasePreventativeMaintenanceVisits?.Value == Models.YesNoOptions.Yes)
            {
                CurrentCertificate.ServiceRecommendations.PreventativeMaintenanceFrequency = PreventativeMaintenanceFrequency?.Value;
            }
            CurrentCertificate.ServiceRecommendations.PerformComprehensivePreventativeMaintenance = PerformComprehensivePreventativeMaintenance?.Value;

            //Scale maintenance
            CurrentCertificate.ServiceRecommendations.Indicator = Indicator?.Value;
            CurrentCertificate.ServiceRecommendations.LoadCells = LoadCells?.Value;
            CurrentCertificate.ServiceRecommendations.LoadCellWiring = LoadCellWiring?.Value;
            CurrentCertificate.ServiceRecommendations.JunctionBox = JunctionBox?.Value;
            CurrentCertificate.ServiceRecommendations.Printer = Printer?.Value;
            CurrentCertificate.ServiceRecommendations.Scoreboard = Scoreboard?.Value;

            // Stored exactly as entered, including null or an empty string.
            CurrentCertificate.ServiceRecommendations.OtherRecommendation = OtherRecommendation;
            CurrentCertificate.ServiceRecommendations.UpgradeToPowerCellPDX = UpgradeToPowerCellPDX?.Value;
        }
        #endregion

        #region Privates

        /// <summary>
        /// Any kind of change (add, remove, reset) triggers a full rebuild; the event arguments are
        /// not inspected.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// Rebuilds the three option lists, with labels looked up in Translations by enum member
        /// name, then re-selects the answers. The rebuilt lists hold new EnumListItem objects, so
        /// the old selections would no longer be items of those lists. Each answer is therefore
        /// read out as an enum value first and afterwards mapped back to the new item with the same
        /// Value.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // For each question, the current answer is the selected item's value if one is
            // selected, otherwise the certificate's stored value. On the first call all properties
            // are null, so everything comes from the certificate; a question the user left blank
            // also falls back to the certificate here.
            var currentNeedsJackAndGrease = NeedsJackAndGrease != null ? NeedsJackAndGrease.Value : CurrentCertificate.ServiceRecommendations.NeedsJackAndGrease;
            var currentNeedsPowerWash = NeedsPowerWash != null ? NeedsPowerWash.Value : CurrentCertificate.ServiceRecommendations.NeedsPowerWash;
            var currentNeedsSandblastAndPaint = NeedsSandblastAndPaint != null ? NeedsSandblastAndPaint.Value : CurrentCertificate.ServiceRecommendations.NeedsSandblastAndPaint;
            var currentNeedsPaintTouchup = NeedsPaintTouchup != null ? NeedsPaintTouchup.Value : CurrentCertificate.ServiceRecommendations.NeedsPaintTouchup;
            var currentNeedsGapCoverReplacement = NeedsGapCoverReplacement != null ? NeedsGapCoverReplacement.Value : CurrentCertificate.ServiceRecommendations.NeedsGapCoverReplacement;
            var currentNeedsFoundationRepair = NeedsFoundationRepair != null ? NeedsFoundationRepair.Value : CurrentCertificate.ServiceRecommendations.NeedsFoundationRepair;
            var currentNeedsSteelWork = NeedsSteelWork != null ? NeedsSteelWork.Value : CurrentCertificate.ServiceRecommendations.NeedsSteelWork;
            var currentNeedsOperatorTraining = NeedsOperatorTraining != null ? NeedsOperatorTraining.Value : CurrentCertificate.ServiceRecommendations.NeedsOperatorTraining;
            var currentIncreasePreventativeMaintenanceVisits = IncreasePreventativeMaintenanceVisits != null ? IncreasePreventativeMaintenanceVisits.Value : CurrentCertificate.ServiceRecommendations.IncreasePreventativeMaintenanceVisits;
            var currentPerformComprehensivePreventativeMaintenance = PerformComprehensivePreventativeMaintenance != null ? PerformComprehensivePreventativeMaintenance.Value : CurrentCertificate.ServiceRecommendations.PerformComprehensivePreventativeMaintenance;
            // Repair/replace answers and the frequency are captured the same way, before the lists
            // below are cleared.
            var currentIndicator = Indicator != null ? Indicator.Value : CurrentCertificate.ServiceRecommendations.Indicator;
            var currentLoadCells = LoadCells != null ? LoadCells.Value : CurrentCertificate.ServiceRecommendations.LoadCells;
            var currentLoadCellWiring = LoadCellWiring != null ? LoadCellWiring.Value : CurrentCertificate.ServiceRecommendations.LoadCellWiring;
            var currentJunctionBox = JunctionBox != null ? JunctionBox.Value : CurrentCertificate.ServiceRecommendations.JunctionBox;
            var currentPrinter = Printer != null ? Printer.Value : CurrentCertificate.ServiceRecommendations.Printer;
            var currentScoreboard = Scoreboard != null ? Scoreboard.Value : CurrentCertificate.ServiceRecommendations.Scoreboard;
            var currentPreventativeMaintenanceFrequency = PreventativeMaintenanceFrequency != null ? PreventativeMaintenanceFrequency.Value : CurrentCertificate.ServiceRecommendations.PreventativeMaintenanceFrequency;
            var currentUpgradeToPowercellPDX = UpgradeToPowerCellPDX != null ? UpgradeToPowerCellPDX.Value : CurrentCertificate.ServiceRecommendations.UpgradeToPowerCellPDX;

            // The order of the frequency list is fixed here, running from most frequent (weekly)
            // to least frequent (annually).
            FrequencyOptions.Clear();
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.OnceAWeek, Translations[ServiceRecommendationFrequencyOptions.OnceAWeek.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.EveryOtherWeek, Translations[ServiceRecommendationFrequencyOptions.EveryOtherWeek.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.OnceAMonth, Translations[ServiceRecommendationFrequencyOptions.OnceAMonth.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.Every6Weeks, Translations[ServiceRecommendationFrequencyOptions.Every6Weeks.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.EveryOtherMonth, Translations[ServiceRecommendationFrequencyOptions.EveryOtherMonth.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.FourTimesAYear, Translations[ServiceRecommendationFrequencyOptions.FourTimesAYear.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.ThreeTimesAYear, Translations[ServiceRecommendationFrequencyOptions.ThreeTimesAYear.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.TwiceAYear, Translations[ServiceRecommendationFrequencyOptions.TwiceAYear.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.Annually, Translations[ServiceRecommendationFrequencyOptions.Annually.ToString()]));

            // Na is offered as a third choice alongside Repair and Replace.
            RepairReplaceOptions.Clear();
            RepairReplaceOptions.Add(new EnumListItem<ServiceRecommendationRepairReplaceOptions>(ServiceRecommendationRepairReplaceOptions.Repair, Translations[ServiceRecommendationRepairReplaceOptions.Repair.ToString()]));
            RepairReplaceOptions.Add(new EnumListItem<ServiceRecommendationRepairReplaceOptions>(ServiceRecommendationRepairReplaceOptions.Replace, Translations[ServiceRecommendationRepairReplaceOptions.Replace.ToString()]));
            RepairReplaceOptions.Add(new EnumListItem<ServiceRecommendationRepairReplaceOptions>(ServiceRecommendationRepairReplaceOptions.Na, Translations[ServiceRecommendationRepairReplaceOptions.Na.ToString()]));

            YesNoOptions.Clear();
            // Yes is listed before No, and the translation keys are the member names "Yes" and
            // "No".
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(Models.YesNoOptions.Yes, Translations[Models.YesNoOptions.Yes.ToString()]));
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(Models.YesNoOptions.No, Translations[Models.YesNoOptions.No.ToString()]));

            // FirstOrDefault yields null when a stored value has no matching item in the list,
            // which leaves the question unanswered.
            NeedsJackAndGrease = currentNeedsJackAndGrease != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsJackAndGrease.Value) : null;
            NeedsPowerWash = currentNeedsPowerWash != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsPowerWash.Value) : null;
            NeedsSandblastAndPaint = currentNeedsSandblastAndPaint != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsSandblastAndPaint.Value) : null;
            NeedsPaintTouchup = currentNeedsPaintTouchup != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsPaintTouchup.Value) : null;
            NeedsGapCoverReplacement = currentNeedsGapCoverReplacement != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsGapCoverReplacement.Value) : null;
            NeedsFoundationRepair = currentNeedsFoundationRepair != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsFoundationRepair.Value) : null;
            NeedsSteelWork = currentNeedsSteelWork != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsSteelWork.Value) : null;
            NeedsOperatorTraining = currentNeedsOperatorTraining != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsOperatorTraining.Value) : null;

            IncreasePreventativeMaintenanceVisits = currentIncreasePreventativeMaintenanceVisits != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentIncreasePreventativeMaintenanceVisits.Value) : null;
            if (IncreasePreventativeMaintenanceVisits != null && IncreasePreventativeMaintenanceVisits.Value == Models.YesNoOptions.Yes)
            {
                PreventativeMaintenanceFrequency = currentPreventativeMaintenanceFrequency != null ? FrequencyOptions.FirstOrDefault(x => x.Value == currentPreventativeMaintenanceFrequency.Value) : null;
            }
            PerformComprehensivePreventativeMaintenance = currentPerformComprehensivePreventativeMaintenance != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentPerformComprehensivePreventativeMaintenance.Value) : null;

            Indicator = currentIndicator != null ? RepairReplaceOptions.FirstOrDefault(x => x.Value == currentIndicator.Value) : null;
            LoadCells = currentLoadCells != null ? RepairReplaceOptions.FirstOrDefault(x => x.Value == currentLoadCells.Value) : null;
            LoadCellWiring = currentLoadCellWiring != null ? RepairReplaceOptions.FirstOrDefault(x => x.Value == currentLoadCellWiring.Value) : null;
            JunctionBox = currentJunctionBox != null ? RepairReplaceOptions.FirstOrDefault(x => x.Value == currentJunctionBox.Value) : null;
            Printer = currentPrinter != null ? RepairReplaceOptions.FirstOrDefault(x => x.Value == currentPrinter.Value) : null;
            Scoreboard = currentScoreboard != null ? RepairReplaceOptions.FirstOrDefault(x => x.Value == currentScoreboard.Value) : null;
            // This runs whatever the visits answer is, so a frequency stored earlier stays
            // selected even when visits is No; Save then leaves it out.
            PreventativeMaintenanceFrequency = currentPreventativeMaintenanceFrequency != null ? FrequencyOptions.FirstOrDefault(x => x.Value == currentPreventativeMaintenanceFrequency.Value) : null;
            UpgradeToPowerCellPDX = currentUpgradeToPowercellPDX != null ? YesNoOptions.FirstOrDefault(x => x.Value == currentUpgradeToPowercellPDX.Value) : null;
        }

        /// <summary>
        /// All four conditions must hold. Because &amp;&amp; short-circuits, the certificate flags
        /// and the device are not read when the base check fails.
        /// </summary>
        public override bool ShouldDisplay()
        {
            return base.ShouldDisplay()
                && CurrentCertificate.PerformServiceRecommendations
                //Scale has failed (Service Recommends should only appear for passed tests)
                && !CurrentCertificate.IsCertificateFailed
                // For AWM/Vehicle devices
                && CurrentCertificate.Device.IsVehicleDevice;
        }

        /// <summary>
        /// This override and UpdateParentMessages do nothing, so this screen passes no errors or
        /// messages upward.
        /// </summary>
        public override void UpdateParentErrors()
        {
            //No parent
        }

        public override void UpdateParentMessages()
        {
            //No parent
        }

        /// <summary>
        /// Returns an empty sequence rather than null, so callers can enumerate the result
        /// directly.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Each answer setter stores the item and raises a change notification every time, even
        /// when the same item is assigned again. None of the setters write to the certificate; that
        /// only happens in Save.
        /// </summary>
        public EnumListItem<YesNoOptions> NeedsJackAndGrease
        {
            get
            {
                return _needsJackAndGrease;
            }
            set
            {
                _needsJackAndGrease = value;
                RaisePropertyChanged(() => NeedsJackAndGrease);
            }
        }

        public EnumListItem<YesNoOptions> NeedsPowerWash
        {
            get
            {
                return _needsPowerWash;
            }
            set
            {
                _needsPowerWash = value;
                RaisePropertyChanged(() => NeedsPowerWash);
            }
        }

        public EnumListItem<YesNoOptions> NeedsSandblastAndPaint
        {
            get
            {
                return _needsSandblastAndPaint;
            }
            set
            {
                _needsSandblastAndPaint = value;
                RaisePropertyChanged(() => NeedsSandblastAndPaint);
            }
        }

        public EnumListItem<YesNoOptions> NeedsPaintTouchup
        {
            get
            {
                return _needsPaintTouchup;
            }
            set
            {
                _needsPaintTouchup = value;
                RaisePropertyChanged(() => NeedsPaintTouchup);
            }
        }

        public EnumListItem<YesNoOptions> NeedsGapCoverReplacement
        {
            get
            {
                return _needsGapCoverReplacement;
            }
            set
            {
                _needsGapCoverReplacement = value;
                RaisePropertyChanged(() => NeedsGapCoverReplacement);
            }
        }

        public EnumListItem<YesNoOptions> NeedsFoundationRepair
        {
            get
            {
                return _needsFoundationRepair;
            }
            set
            {
                _needsFoundationRepair = value;
                RaisePropertyChanged(() => NeedsFoundationRepair);
            }
        }

        public EnumListItem<YesNoOptions> NeedsSteelWork
        {
            get
            {
                return _needsSteelWork;
            }
            set
            {
                _needsSteelWork = value;
                RaisePropertyChanged(() => NeedsSteelWork);
            }
        }

        public EnumListItem<YesNoOptions> NeedsOperatorTraining
        {
            get
            {
                return _needsOperatorTraining;
            }
            set
            {
                _needsOperatorTraining = value;
                RaisePropertyChanged(() => NeedsOperatorTraining);
            }
        }

        /// <summary>
        /// Bound free-text field; edits stay in this field until Save copies them to the
        /// certificate.
        /// </summary>
        public String OtherRecommendation
        {
            get
            {
                return _otherRecommendation;
            }
            set
            {
                _otherRecommendation = value;
                RaisePropertyChanged(() => OtherRecommendation);
            }
        }

        public EnumListItem<YesNoOptions> UpgradeToPowerCellPDX
        {
            get
            {
                return _upgradeToPowerCellPDX;
            }
            set
            {
                _upgradeToPowerCellPDX = value;
                RaisePropertyChanged(() => UpgradeToPowerCellPDX);
            }
        }

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> Indicator
        {
            get
            {
                return _indicator;
            }
            set
            {
                _indicator = value;
                RaisePropertyChanged(() => Indicator);
            }
        }

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> LoadCells
        {
            get
            {
                return _loadCells;
            }
            set
            {
                _loadCells = value;
                RaisePropertyChanged(() => LoadCells);
            }
        }

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> LoadCellWiring
        {
            get
            {
                return _loadCellWiring;
            }
            set
            {
                _loadCellWiring = value;
                RaisePropertyChanged(() => LoadCellWiring);
            }
        }

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> JunctionBox
        {
            get
            {
                return _junctionBox;
            }
            set
            {
                _junctionBox = value;
                RaisePropertyChanged(() => JunctionBox);
            }
        }

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> Printer
        {
            get
            {
                return _printer;
            }
            set
            {
                _printer = value;
                RaisePropertyChanged(() => Printer);
            }
        }

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> Scoreboard
        {
            get
            {
                return _scoreboard;
            }
            set
            {
                _scoreboard = value;
                RaisePropertyChanged(() => Scoreboard);
            }
        }

        /// <summary>
        /// Derived, with no backing field. Its change notification is raised by the
        /// IncreasePreventativeMaintenanceVisits setter.
        /// </summary>
        public Boolean IncreasePreventativeMaintenanceVisitsSelected
        {
            get
            {
                return IncreasePreventativeMaintenanceVisits != null && IncreasePreventativeMaintenanceVisits.Value == Models.YesNoOptions.Yes;
            }
        }
        public EnumListItem<YesNoOptions> IncreasePreventativeMaintenanceVisits
        {
            get
            {
                return _increasePreventativeMaintenanceVisits;
            }
            set
            {
                _increasePreventativeMaintenanceVisits = value;
                RaisePropertyChanged(() => IncreasePreventativeMaintenanceVisits);
                // Frequency and the derived flag both depend on this answer, so bindings on them
                // are told to re-read even though their own values were not changed here.
                RaisePropertyChanged(() => PreventativeMaintenanceFrequency);
                RaisePropertyChanged(() => IncreasePreventativeMaintenanceVisitsSelected);
            }
        }

        public EnumListItem<ServiceRecommendationFrequencyOptions> PreventativeMaintenanceFrequency
        {
            get
            {
                return _preventativeMaintenanceFrequency;
            }
            set
            {
                _preventativeMaintenanceFrequency = value;
                RaisePropertyChanged(() => PreventativeMaintenanceFrequency);
            }
        }

        public EnumListItem<YesNoOptions> PerformComprehensivePreventativeMaintenance
        {
            get
            {
                return _performComprehensivePreventativeMaintenance;
            }
            set
            {
                _performComprehensivePreventativeMaintenance = value;
                RaisePropertyChanged(() => PerformComprehensivePreventativeMaintenance);
            }
        }
        #endregion

        /// <summary>
        /// A failed screen is handled by calling SkipAsFoundAsLeftTests; no recommendation answers
        /// are cleared here.
        /// </summary>
        public override void FailScreen()
        {
            SkipAsFoundAsLeftTests();
        }
    }
}
