/*
 * Binds the service recommendations of an AlroLia certificate to radio-button groups and a
 * free-text field, and writes the user's choices back when saving. InitializeViewModel creates the
 * three option lists, copies the free text, and calls UpdateTranslationsLocal. That method fills
 * the lists with translated labels and maps each stored enum value to the matching list item. It
 * runs again whenever the Translations collection changes, so labels follow the active language
 * while current selections are kept. Save copies the Value of each selected item back to
 * CurrentCertificate.ServiceRecommendations, and writes the frequency only when the
 * increase-visits answer is Yes.
 */
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace NorreRo.AlroLia.ViewModels
{


    /// <summary>
    /// Screen for service recommendations on an AlroLia certificate. It covers yes/no needs, repair or
    /// replace choices per component, and the frequency of preventative maintenance visits.
    /// </summary>
    public class ServiceRecommendationsViewModel : AlroLiaBaseViewModel
    {
        /// <summary>
        /// Builds the header and footer view models with this instance as their owner; the option
        /// lists and selections are not set up here but in InitializeViewModel.
        /// </summary>
        public ServiceRecommendationsViewModel(IOVscCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            this.Header = new OVsCertificateHeaderViewModel(this, screenName);

            this.Footer = new FooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            // The certificate's CurrentOption is set to Persistent before base initialization
            // runs, so the base class already sees that option while it initializes.
            CurrentCertificate.CurrentOption = Options.Persistent;
            base.InitializeViewModel();

            // These collections must exist before UpdateTranslationsLocal runs, because it calls
            // Clear and Add on them; with null lists that call would throw. ObservableCollection
            // lets a bound view see the later Clear and Add calls.
            this.RepairReplaceOptions = new ObservableCollection<EnumListItem<ServiceRecommendationRepairReplaceOptions>>();
            this.FrequencyOptions = new ObservableCollection<EnumListItem<ServiceRecommendationFrequencyOptions>>();
            this.YesNoOptions = new ObservableCollection<EnumListItem<YesNoOptions>>();

            // The free text is copied once here rather than in UpdateTranslationsLocal, so a
            // language change never overwrites what the user has typed.
            OtherRecommendation = CurrentCertificate.ServiceRecommendations.OtherRecommendation;

            // On this first call every selection property is still null, so each selection is
            // restored from the value stored on the certificate.
            UpdateTranslationsLocal();

            // Subscribed only after the first fill; from now on any add, remove or replace in
            // Translations rebuilds the lists and restores the selections.
            Translations.CollectionChanged += TranslationsCollectionChanged;
        }

        protected override void Save()
        {
            // The base save runs first, and the recommendation fields are copied onto the
            // certificate after it.
            base.Save();

            // A null-conditional read means an unanswered group writes null, which clears any
            // answer stored earlier; the same holds for every option field copied below.
            CurrentCertificate.ServiceRecommendations.NeedsJackAndGrease = NeedsJackAndGrease?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsPowerWash = NeedsPowerWash?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsSandblastAndPaint = NeedsSandblastAndPaint?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsPaintTouchup = NeedsPaintTouchup?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsGapCoverReplacement = NeedsGapCoverReplacement?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsFoundationRepair = NeedsFoundationRepair?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsSteelWork = NeedsSteelWork?.Value;
            CurrentCertificate.ServiceRecommendations.NeedsOperatorTraining = NeedsOperatorTraining?.Value;
            CurrentCertificate.ServiceRecommendations.IncreasePreventativeMaintenanceVisits = IncreasePreventativeMaintenanceVisits?.Value;

            // The enum is fully qualified because, inside this class, the bare name YesNoOptions
            // refers to the list property and not to the enum type. When visits is No or
            // unanswered the frequency is not written, so the certificate keeps its old value:
            // with Monthly stored and visits switched to No, Monthly is still stored after saving.
            if (IncreasePreventativeMaintenanceVisits?.Value == PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes)
            {
                CurrentCertificate.ServiceRecommendations.PreventativeMaintenanceFrequency = PreventativeMaintenanceFrequency?.Value;
            }

            CurrentCertificate.ServiceRecommendations.PerformComprehensivePreventativeMaintenance = PerformComprehensivePreventativeMaintenance?.Value;
            CurrentCertificate.ServiceRecommendations.Indicator = Indicator?.Value;
            CurrentCertificate.ServiceRecommendations.LoadCells = LoadCells?.Value;
            CurrentCertificate.ServiceRecommendations.LoadCellWiring = LoadCellWiring?.Value;
            CurrentCertificate.ServiceRecommendations.JunctionBox = JunctionBox?.Value;
            CurrentCertificate.ServiceRecommendations.Printer = Printer?.Value;
            CurrentCertificate.ServiceRecommendations.Scoreboard = Scoreboard?.Value;
            // The text is written as it stands, including null or an empty string.
            CurrentCertificate.ServiceRecommendations.OtherRecommendation = OtherRecommendation;
            CurrentCertificate.ServiceRecommendations.UpgradeToPowerCellPDX = UpgradeToPowerCellPDX?.Value;
        }

        /// <summary>
        /// Translations has changed, so labels are rebuilt; the event arguments are not inspected,
        /// and any kind of change triggers a full rebuild.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// Rebuilds the three option lists with translated labels and re-selects the matching new
        /// items, so the radio groups keep their answers across a language change.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // Each answer is captured before the lists are cleared, and the current on-screen
            // selection is preferred over the stored value. In this way an unsaved choice survives
            // a rebuild, while on the first call, with nothing selected yet, the stored
            // certificate value is used.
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
            var currentIndicator = Indicator != null ? Indicator.Value : CurrentCertificate.ServiceRecommendations.Indicator;
            var currentLoadCells = LoadCells != null ? LoadCells.Value : CurrentCertificate.ServiceRecommendations.LoadCells;
            var currentLoadCellWiring = LoadCellWiring != null ? LoadCellWiring.Value : CurrentCertificate.ServiceRecommendations.LoadCellWiring;
            var currentJunctionBox = JunctionBox != null ? JunctionBox.Value : CurrentCertificate.ServiceRecommendations.JunctionBox;
            var currentPrinter = Printer != null ? Printer.Value : CurrentCertificate.ServiceRecommendations.Printer;
            var currentScoreboard = Scoreboard != null ? Scoreboard.Value : CurrentCertificate.ServiceRecommendations.Scoreboard;
            var currentPreventativeMaintenanceFrequency = PreventativeMaintenanceFrequency != null ? PreventativeMaintenanceFrequency.Value : CurrentCertificate.ServiceRecommendations.PreventativeMaintenanceFrequency;
            var currentUpgradeToPowercellPDX = UpgradeToPowerCellPDX != null ? UpgradeToPowerCellPDX.Value : CurrentCertificate.ServiceRecommendations.UpgradeToPowerCellPDX;

            // The nine frequency entries are added in this fixed order, starting with
            // UnknownOption. Each label is looked up in Translations under the enum member's name
            // as returned by ToString.
            FrequencyOptions.Clear();
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.UnknownOption, Translations[ServiceRecommendationFrequencyOptions.UnknownOption.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.Weekly, Translations[ServiceRecommendationFrequencyOptions.Weekly.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.Monthly, Translations[ServiceRecommendationFrequencyOptions.Monthly.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.Quarterly, Translations[ServiceRecommendationFrequencyOptions.Quarterly.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.Triannually, Translations[ServiceRecommendationFrequencyOptions.Triannually.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.FourTimesAnnually, Translations[ServiceRecommendationFrequencyOptions.FourTimesAnnually.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.FiveTimesAnnually, Translations[ServiceRecommendationFrequencyOptions.FiveTimesAnnually.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.SixTimesAnnually, Translations[ServiceRecommendationFrequencyOptions.SixTimesAnnually.ToString()]));
            FrequencyOptions.Add(new EnumListItem<ServiceRecommendationFrequencyOptions>(ServiceRecommendationFrequencyOptions.YearlyOrBiannually, Translations[ServiceRecommendationFrequencyOptions.YearlyOrBiannually.ToString()]));

            // Repair/replace offers three entries, one of which is UnknownOption, so that answer
            // can be chosen explicitly in the list.
            RepairReplaceOptions.Clear();
            RepairReplaceOptions.Add(new EnumListItem<ServiceRecommendationRepairReplaceOptions>(ServiceRecommendationRepairReplaceOptions.UnknownOption, Translations[ServiceRecommendationRepairReplaceOptions.UnknownOption.ToString()]));
            RepairReplaceOptions.Add(new EnumListItem<ServiceRecommendationRepairReplaceOptions>(ServiceRecommendationRepairReplaceOptions.Repair, Translations[ServiceRecommendationRepairReplaceOptions.Repair.ToString()]));
            RepairReplaceOptions.Add(new EnumListItem<ServiceRecommendationRepairReplaceOptions>(ServiceRecommendationRepairReplaceOptions.Replace, Translations[ServiceRecommendationRepairReplaceOptions.Replace.ToString()]));

            // Yes/no offers only Yes and No, with no unknown entry, so an unanswered group stays
            // null rather than pointing at an item.
            YesNoOptions.Clear();
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes, Translations[PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes.ToString()]));
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.No, Translations[PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.No.ToString()]));

            // The old item instances were removed by Clear, so the selection is re-pointed at the
            // new instance with an equal Value. A null captured value gives null. A value with no
            // matching item also gives null through FirstOrDefault, which clears that selection.
            NeedsJackAndGrease = currentNeedsJackAndGrease != null ?
                YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsJackAndGrease) : null;

            NeedsPowerWash = currentNeedsPowerWash != null ?
               YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsPowerWash) : null;

            NeedsSandblastAndPaint = currentNeedsSandblastAndPaint != null ?
               YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsSandblastAndPaint) : null;

            NeedsPaintTouchup = currentNeedsPaintTouchup != null ?
              YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsPaintTouchup) : null;

            NeedsGapCoverReplacement = currentNeedsGapCoverReplacement != null ?
               YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsGapCoverReplacement) : null;

            NeedsFoundationRepair = currentNeedsFoundationRepair != null ?
               YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsFoundationRepair) : null;

            NeedsSteelWork = currentNeedsSteelWork != null ?
               YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsSteelWork) : null;

            NeedsOperatorTraining = currentNeedsOperatorTraining != null ?
               YesNoOptions.FirstOrDefault(x => x.Value == currentNeedsOperatorTraining) : null;

            // Assigning this property also raises change notifications for
            // PreventativeMaintenanceFrequency and IncreasePreventativeMaintenanceVisitsSelected,
            // so the frequency group's state refreshes together with it.
            IncreasePreventativeMaintenanceVisits = currentIncreasePreventativeMaintenanceVisits != null ?
                YesNoOptions.FirstOrDefault(x => x.Value == currentIncreasePreventativeMaintenanceVisits) : null;

            // Frequency is restored at this point only when visits is Yes.
            if (IncreasePreventativeMaintenanceVisits != null && IncreasePreventativeMaintenanceVisits.Value == PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes)
            {
                PreventativeMaintenanceFrequency = currentPreventativeMaintenanceFrequency != null ?
                    FrequencyOptions.FirstOrDefault(x => x.Value == currentPreventativeMaintenanceFrequency.Value) : null;
            }

            // Restored from the captured value in the same way as the other yes/no groups.
            PerformComprehensivePreventativeMaintenance = currentPerformComprehensivePreventativeMaintenance != null ?
               YesNoOptions.FirstOrDefault(x => x.Value == currentPerformComprehensivePreventativeMaintenance) : null;

            // The component groups resolve against RepairReplaceOptions, so a stored UnknownOption
            // maps to the explicit unknown entry and not to null.
            Indicator = currentIndicator != null ?
               RepairReplaceOptions.FirstOrDefault(x => x.Value == currentIndicator) : null;

            LoadCells = currentLoadCells != null ?
               RepairReplaceOptions.FirstOrDefault(x => x.Value == currentLoadCells) : null;

            LoadCellWiring = currentLoadCellWiring != null ?
               RepairReplaceOptions.FirstOrDefault(x => x.Value == currentLoadCellWiring) : null;

            JunctionBox = currentJunctionBox != null ?
             RepairReplaceOptions.FirstOrDefault(x => x.Value == currentJunctionBox) : null;

            Printer = currentPrinter != null ?
             RepairReplaceOptions.FirstOrDefault(x => x.Value == currentPrinter) : null;

            Scoreboard = currentScoreboard != null ?
             RepairReplaceOptions.FirstOrDefault(x => x.Value == currentScoreboard) : null;

            // Frequency is restored here from the captured value whether or not visits is Yes, so
            // a stored frequency stays selected when visits is No; Save still skips writing it in
            // that case.
            PreventativeMaintenanceFrequency = currentPreventativeMaintenanceFrequency != null ?
                FrequencyOptions.FirstOrDefault(x => x.Value == currentPreventativeMaintenanceFrequency) : null;

            // The captured variable is spelled differently from the property, but it holds the
            // same answer, captured at the start of the method.
            UpgradeToPowerCellPDX = currentUpgradeToPowercellPDX != null ?
                YesNoOptions.FirstOrDefault(x => x.Value == currentUpgradeToPowercellPDX) : null;
        }

        #region Options        

        /// <summary>
        /// All three lists are declared as IList with public setters, but InitializeViewModel
        /// assigns ObservableCollection instances, and UpdateTranslationsLocal relies on Clear and
        /// Add on these.
        /// </summary>
        public IList<EnumListItem<ServiceRecommendationRepairReplaceOptions>> RepairReplaceOptions { get; set; }
        public IList<EnumListItem<ServiceRecommendationFrequencyOptions>> FrequencyOptions { get; set; }
        /// <summary>
        /// Because this property shares its name with the enum type, code in this class reaches the
        /// enum members through the full namespace.
        /// </summary>
        public IList<EnumListItem<YesNoOptions>> YesNoOptions { get; set; }

        #endregion

        #region Radio Group Options
        private EnumListItem<YesNoOptions> _needsJackAndGrease;
        /// <summary>
        /// Holds the selected list item, not the bare enum value, so a bound radio group can match
        /// it against an entry of YesNoOptions. The setter stores and notifies on every assignment,
        /// even when the value is unchanged; the same pattern applies to each selection property
        /// below.
        /// </summary>
        public EnumListItem<YesNoOptions> NeedsJackAndGrease
        {
            get { return _needsJackAndGrease; }
            set
            {
                _needsJackAndGrease = value;
                RaisePropertyChanged(() => NeedsJackAndGrease);
            }
        }

        private EnumListItem<YesNoOptions> _needsPowerWash;
        public EnumListItem<YesNoOptions> NeedsPowerWash
        {
            get { return _needsPowerWash; }
            set
            {
                _needsPowerWash = value;
                RaisePropertyChanged(() => NeedsPowerWash);
            }
        }

        private EnumListItem<YesNoOptions> _needsSandblastAndPaint;

        public EnumListItem<YesNoOptions> NeedsSandblastAndPaint
        {
            get { return _needsSandblastAndPaint; }
            set
            {
                _needsSandblastAndPaint = value;
                RaisePropertyChanged(() => NeedsSandblastAndPaint);
            }
        }

        private EnumListItem<YesNoOptions> _needsPaintTouchup;

        public EnumListItem<YesNoOptions> NeedsPaintTouchup
        {
            get { return _needsPaintTouchup; }
            set
            {
                _needsPaintTouchup = value;
                RaisePropertyChanged(() => NeedsPaintTouchup);
            }
        }

        private EnumListItem<YesNoOptions> _needsGapCoverReplacement;

        public EnumListItem<YesNoOptions> NeedsGapCoverReplacement
        {
            get { return _needsGapCoverReplacement; }
            set
            {
                _needsGapCoverReplacement = value;
                RaisePropertyChanged(() => NeedsGapCoverReplacement);
            }
        }

        private EnumListItem<YesNoOptions> _needsFoundationRepair;

        public EnumListItem<YesNoOptions> NeedsFoundationRepair
        {
            get { return _needsFoundationRepair; }
            set
            {
                _needsFoundationRepair = value;
                RaisePropertyChanged(() => NeedsFoundationRepair);
            }
        }

        private EnumListItem<YesNoOptions> _needsSteelWork;

        public EnumListItem<YesNoOptions> NeedsSteelWork
        {
            get { return _needsSteelWork; }
            set
            {
                _needsSteelWork = value;
                RaisePropertyChanged(() => NeedsSteelWork);
            }
        }

        private EnumListItem<YesNoOptions> _needsOperatorTraining;

        public EnumListItem<YesNoOptions> NeedsOperatorTraining
        {
            get { return _needsOperatorTraining; }
            set
            {
                _needsOperatorTraining = value;
                RaisePropertyChanged(() => NeedsOperatorTraining);
            }
        }

        /// <summary>
        /// A plain string, unlike the option selections; it is set once in InitializeViewModel and
        /// written back unchanged in Save.
        /// </summary>
        private string _otherRecommendation;

        public string OtherRecommendation
        {
            get { return _otherRecommendation; }
            set
            {
                _otherRecommendation = value;
                RaisePropertyChanged(() => OtherRecommendation);
            }
        }

        /// <summary>
        /// A yes/no answer saved like the others, and restored at the end of
        /// UpdateTranslationsLocal.
        /// </summary>
        private EnumListItem<YesNoOptions> _upgradeToPowerCellPDX;

        public EnumListItem<YesNoOptions> UpgradeToPowerCellPDX
        {
            get { return _upgradeToPowerCellPDX; }
            set
            {
                _upgradeToPowerCellPDX = value;
                RaisePropertyChanged(() => UpgradeToPowerCellPDX);
            }
        }

        /// <summary>
        /// This and the following component selections hold items from RepairReplaceOptions, so
        /// their possible values are UnknownOption, Repair or Replace.
        /// </summary>
        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _indicator;
        public EnumListItem<ServiceRecommendationRepairReplaceOptions> Indicator
        {
            get { return _indicator; }
            set
            {
                _indicator = value;
                RaisePropertyChanged(() => Indicator);
            }
        }

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _loadCells;

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> LoadCells
        {
            get { return _loadCells; }
            set
            {
                _loadCells = value;
                RaisePropertyChanged(() => LoadCells);
            }
        }

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _loadCellWiring;

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> LoadCellWiring
        {
            get { return _loadCellWiring; }
            set
            {
                _loadCellWiring = value;
                RaisePropertyChanged(() => LoadCellWiring);
            }
        }

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _junctionBox;

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> JunctionBox
        {
            get { return _junctionBox; }
            set
            {
                _junctionBox = value;
                RaisePropertyChanged(() => JunctionBox);
            }
        }

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _printer;

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> Printer
        {
            get { return _printer; }
            set
            {
                _printer = value;
                RaisePropertyChanged(() => Printer);
            }
        }

        private EnumListItem<ServiceRecommendationRepairReplaceOptions> _scoreboard;

        public EnumListItem<ServiceRecommendationRepairReplaceOptions> Scoreboard
        {
            get { return _scoreboard; }
            set
            {
                _scoreboard = value;
                RaisePropertyChanged(() => Scoreboard);
            }
        }

        /// <summary>
        /// A computed flag with no backing field that is true only when visits is answered Yes, and
        /// false for No or no answer. It relies on the visits setter to raise its change
        /// notification.
        /// </summary>
        public bool IncreasePreventativeMaintenanceVisitsSelected
        {
            get { return IncreasePreventativeMaintenanceVisits != null ? IncreasePreventativeMaintenanceVisits.Value == PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes : false; }
        }

        private EnumListItem<YesNoOptions> _increasePreventativeMaintenanceVisits;

        public EnumListItem<YesNoOptions> IncreasePreventativeMaintenanceVisits
        {
            get { return _increasePreventativeMaintenanceVisits; }
            set
            {
                // After the value is stored, three notifications are raised: the property itself,
                // the frequency selection, and the computed flag. Without the last one, bindings
                // on IncreasePreventativeMaintenanceVisitsSelected would not refresh when the
                // answer changes.
                _increasePreventativeMaintenanceVisits = value;
                RaisePropertyChanged(() => IncreasePreventativeMaintenanceVisits);
                RaisePropertyChanged(() => PreventativeMaintenanceFrequency);
                RaisePropertyChanged(() => IncreasePreventativeMaintenanceVisitsSelected);
            }
        }

        private EnumListItem<ServiceRecommendationFrequencyOptions> _preventativeMaintenanceFrequency;

        /// <summary>
        /// Holds an item from FrequencyOptions. It is only saved to the certificate while visits is
        /// Yes.
        /// </summary>
        public EnumListItem<ServiceRecommendationFrequencyOptions> PreventativeMaintenanceFrequency
        {
            get { return _preventativeMaintenanceFrequency; }
            set
            {
                _preventativeMaintenanceFrequency = value;
                RaisePropertyChanged(() => PreventativeMaintenanceFrequency);
            }
        }

        private EnumListItem<YesNoOptions> _performComprehensivePreventativeMaintenance;

        public EnumListItem<YesNoOptions> PerformComprehensivePreventativeMaintenance
        {
            get { return _performComprehensivePreventativeMaintenance; }
            set
            {
                _performComprehensivePreventativeMaintenance = value;
                RaisePropertyChanged(() => PerformComprehensivePreventativeMaintenance);
            }
        }
        #endregion

        /// <summary>
        /// The screen shows only when the base conditions hold and the certificate has
        /// PerformServiceRecommendations set.
        /// </summary>
        public override bool ShouldDisplay()
        {
            return base.ShouldDisplay() && CurrentCertificate.PerformServiceRecommendations;
        }

        public override void UpdateParentErrors()
        {
            // Not used on this class
        }

        public override void UpdateParentMessages()
        {
            // Not used on this class
        }

        /// <summary>
        /// Returns an empty sequence, so this screen adds no messages to its parent's collection.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
