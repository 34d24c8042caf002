/*
 * Backs a scale condition report screen where each part of a vehicle scale, from the weighbridge
 * and deck to the load cells and indicator, gets one condition chosen from a fixed option list.
 * Five option lists pair an enum value with translated text and are rebuilt by UpdateLists. Every
 * selection property points at one item of one of these lists. InitializeViewModel seeds the
 * selections from the certificate's Specification when it is flagged for use, Restore reloads them
 * from the certificate's ScaleConditionReport, and Save writes the chosen enum values back to that
 * report as null where nothing is chosen. When the Translations collection changes, the lists are
 * rebuilt and each selection is found again by its enum value, and every selection setter marks
 * the report as updated.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using ISFS.WPF.Core.DataModels;
using NorreRo.CLV.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Models;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Screen view model for the report. It shows only for vehicle devices whose certificate asks
    /// for the report, and it reports no errors or messages of its own.
    /// </summary>
    public class ScaleConditionReportViewModel : CLVBaseViewModel
    {
        /// <summary>
        /// Set to true by ReportUpdated, which every selection setter calls, and cleared only at
        /// the end of InitializeViewModel. It therefore stays false until a selection is assigned
        /// after initialization; Restore assigns all 22 selections and so leaves it true.
        /// </summary>
        internal bool IsReportUpdated;

        #region Fields

        /// <summary>
        /// Backing fields for the 22 selections. The generic argument of each fixes which option
        /// list its item must come from, and every lookup in this class searches the list whose
        /// type matches.
        /// </summary>
        private EnumListItem<GeneralConditionOptions> _approachCondition;
        /// <summary>
        /// The 15 fields typed with OptionalGeneralConditionOptions, this one included, all draw on
        /// the same four-entry list, so an entry added there is offered for all of them at once.
        /// </summary>
        private EnumListItem<OptionalGeneralConditionOptions> _bumpersCondition;
        private EnumListItem<GeneralConditionOptions> _deckCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _gapCoversCondition;
        /// <summary>
        /// Guard rails is the only selection typed with OptionalGeneralStateOptions, whose third
        /// choice is NeedsRepair rather than Poor.
        /// </summary>
        private EnumListItem<OptionalGeneralStateOptions> _guardRailsCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _rampCondition;
        /// <summary>
        /// Transitions use a two-choice list, Good or NeedsAdjusting, with no not-applicable entry.
        /// </summary>
        private EnumListItem<TransitionsConditionOptions> _transitionsCondition;
        private EnumListItem<GeneralConditionOptions> _weighbridgeCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _foundationDrainageCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _foundationOverallCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _loadCellConduitCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _loadCellJunctionBoxCondition;
        /// <summary>
        /// Load cell overall, like weighbridge, deck and approach, uses GeneralConditionOptions,
        /// which has no Na entry, so these four parts can be given Good, Acceptable or Poor but
        /// never not-applicable.
        /// </summary>
        private EnumListItem<GeneralConditionOptions> _loadCellOverallCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _loadCellReceiverCondition;
        /// <summary>
        /// Wiring uses its own four-choice list of Good, Frayed, Corroded and Cut.
        /// </summary>
        private EnumListItem<LoadCellWiringConditionOptions> _loadCellWiringCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _bearingCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _checkRodCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _hydraulicLineCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _indicatorCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _mechanicalPivotCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _suspensionLinkCondition;
        private EnumListItem<OptionalGeneralConditionOptions> _totalizerCondition;

        #endregion

        /// <summary>
        /// Passes the certificate and screen name to the base, then builds the header from this
        /// instance and the screen name and the footer from this instance alone.
        /// </summary>
        public ScaleConditionReportViewModel(ICLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to [perform scale condition report].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [perform scale condition report]; otherwise, <c>false</c>.
        /// </value>
        public bool PerformScaleConditionReport { get; set; }
        /// <summary>
        /// Gets or sets the list of selectable <see cref="GeneralConditionOptions"/>
        /// </summary>
        public ObservableCollection<EnumListItem<GeneralConditionOptions>> GeneralConditionOptions { get; set; }
        /// <summary>
        /// Gets or sets the list of selectable <see cref="OptionalGeneralConditionOptions"/>
        /// </summary>
        public ObservableCollection<EnumListItem<OptionalGeneralConditionOptions>> OptionalGeneralConditionOptions { get; set; }
        /// <summary>
        /// Gets or sets the list of selectable <see cref="TransitionsConditionOptions"/>
        /// </summary>
        public ObservableCollection<EnumListItem<TransitionsConditionOptions>> TransitionsConditionOptions { get; set; }
        /// <summary>
        /// Gets the load cell wiring condition options.
        /// </summary>
        public ObservableCollection<EnumListItem<LoadCellWiringConditionOptions>> LoadCellWiringConditionOptions { get; set; }
        /// <summary>
        /// Gets the optional general state options.
        /// </summary>
        public ObservableCollection<EnumListItem<OptionalGeneralStateOptions>> OptionalGeneralStateOptions { get; set; }

        #endregion

        #region Methods

        /// <summary>Method called to place the current screen in a failure state</summary>
        public override void FailScreen()
        {
            // Failing the screen turns off service recommendations on the certificate before
            // calling SkipAsFoundAsLeftTests; the condition selections themselves are left as they
            // are.
            CurrentCertificate.PerformServiceRecommendations = false;
            SkipAsFoundAsLeftTests();
        }

        /// <summary>Performs initialization of the ViewModel</summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The five lists are created only here in this class, so UpdateLists, and with it
            // Restore and UpdateTranslationsLocal, needs this method to have run first or Clear
            // would be called on null.
            GeneralConditionOptions = new ObservableCollection<EnumListItem<GeneralConditionOptions>>();
            OptionalGeneralConditionOptions = new ObservableCollection<EnumListItem<OptionalGeneralConditionOptions>>();
            TransitionsConditionOptions = new ObservableCollection<EnumListItem<TransitionsConditionOptions>>();
            LoadCellWiringConditionOptions = new ObservableCollection<EnumListItem<LoadCellWiringConditionOptions>>();
            OptionalGeneralStateOptions = new ObservableCollection<EnumListItem<OptionalGeneralStateOptions>>();

            // When the certificate's Specification is flagged for use, its stored conditions
            // become the starting selections; otherwise no selection is assigned in this block.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                // The lists must be filled before the lookups below, since each FirstOrDefault
                // searches them; with empty lists every selection would come out null.
                UpdateLists();
                // Each lookup matches on enum value. A Specification value that matches no item
                // gives null, and UpdateTranslationsLocal below then falls back to the report's
                // stored value for that part.
                WeighbridgeCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.WeighbridgeCondition);
                DeckCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.DeckCondition);
                // Optional parts are matched in the four-entry list, so a Specification value of
                // Na selects the Na item.
                RampCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.RampCondition);
                GapCoversCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.GapCoversCondition);
                BumpersCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.BumpersCondition);
                // Transitions are looked up in the two-entry list; a Specification value other
                // than Good or NeedsAdjusting gives no selection.
                TransitionsCondition = TransitionsConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.TransitionsCondition);
                ApproachCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.ApproachCondition);
                GuardRailsCondition = OptionalGeneralStateOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.GuardRailsCondition);
                FoundationOverallCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.FoundationOverallCondition);
                FoundationDrainageCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.FoundationDrainageCondition);
                LoadCellOverallCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.LoadCellOverallCondition);
                LoadCellWiringCondition = LoadCellWiringConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.LoadCellWiringCondition);
                LoadCellConduitCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.LoadCellConduitCondition);
                LoadCellReceiverCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.LoadCellReceiverCondition);
                LoadCellJunctionBoxCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.LoadCellJunctionBoxCondition);
                CheckRodCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.CheckRodCondition);
                TotalizerCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.TotalizerCondition);
                BearingCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.BearingCondition);
                SuspensionLinkCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.SuspensionLinkCondition);
                HydraulicLineCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.HydraulicLineCondition);
                MechanicalPivotCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.MechanicalPivotCondition);
                // The indicator is the last of the 22 assignments. The same set of parts must
                // appear in UpdateTranslationsLocal, Save and Restore, or a part would be seeded
                // but never saved, or saved but never reloaded.
                IndicatorCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.IndicatorCondition);
            }

            // Runs once now, so that unselected parts pick up the ScaleConditionReport values and
            // the lists carry current translations. In the Specification branch this rebuilds the
            // lists a second time.
            UpdateTranslationsLocal();
            ((INotifyCollectionChanged)Translations).CollectionChanged += TranslationsCollectionChanged;
            // Cleared last because every selection assignment above, including those inside
            // UpdateTranslationsLocal, called ReportUpdated and set the flag; only assignments
            // made after initialization leave it true.
            IsReportUpdated = false;
        }

        /// <summary>
        /// Whatever kind of change Translations raises, the option lists are rebuilt so that their
        /// text follows the new translations; the event arguments are not used.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// Rebuilds the lists while keeping each selection. UpdateLists clears the collections and
        /// adds new item objects, so the current selections would no longer be members of them.
        /// Each enum value is therefore captured first and then looked up again in the rebuilt
        /// list. Example: with DeckCondition holding the Poor item, currentDeckCondition is Poor,
        /// UpdateLists creates a new Poor item with freshly translated text, and DeckCondition is
        /// set to that new item.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // A selected item gives its value; with no selection, the value saved in
            // ScaleConditionReport is used instead, so a stored report value still appears after a
            // rebuild. The cast to a nullable enum lets both branches share one type.
            var currentWeighbridgeCondition = WeighbridgeCondition != null ? (GeneralConditionOptions?)WeighbridgeCondition.Value : CurrentCertificate.ScaleConditionReport.WeighbridgeCondition;
            var currentDeckCondition = DeckCondition != null ? (GeneralConditionOptions?)DeckCondition.Value : CurrentCertificate.ScaleConditionReport.DeckCondition;
            var currentRampCondition = RampCondition != null ? (OptionalGeneralConditionOptions?)RampCondition.Value : CurrentCertificate.ScaleConditionReport.RampCondition;
            var currentGapCoversCondition = GapCoversCondition != null ? (OptionalGeneralConditionOptions?)GapCoversCondition.Value : CurrentCertificate.ScaleConditionReport.GapCoversCondition;
            var currentBumpersCondition = BumpersCondition != null ? (OptionalGeneralConditionOptions?)BumpersCondition.Value : CurrentCertificate.ScaleConditionReport.BumpersCondition;
            var currentTransitionsCondition = TransitionsCondition != null ? (TransitionsConditionOptions?)TransitionsCondition.Value : CurrentCertificate.ScaleConditionReport.TransitionsCondition;
            var currentApproachCondition = ApproachCondition != null ? (GeneralConditionOptions?)ApproachCondition.Value : CurrentCertificate.ScaleConditionReport.ApproachCondition;
            // The guard rails value is captured as OptionalGeneralStateOptions, matching the list
            // it is re-resolved in further down.
            var currentGuardRailsCondition = GuardRailsCondition != null ? (OptionalGeneralStateOptions?)GuardRailsCondition.Value : CurrentCertificate.ScaleConditionReport.GuardRailsCondition;
            var currentFoundationOverallCondition = FoundationOverallCondition != null ? (OptionalGeneralConditionOptions?)FoundationOverallCondition.Value : CurrentCertificate.ScaleConditionReport.FoundationOverallCondition;
            var currentFoundationDrainageCondition = FoundationDrainageCondition != null ? (OptionalGeneralConditionOptions?)FoundationDrainageCondition.Value : CurrentCertificate.ScaleConditionReport.FoundationDrainageCondition;
            var currentLoadCellOverallCondition = LoadCellOverallCondition != null ? (GeneralConditionOptions?)LoadCellOverallCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellOverallCondition;
            var currentLoadCellWiringCondition = LoadCellWiringCondition != null ? (LoadCellWiringConditionOptions?)LoadCellWiringCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellWiringCondition;
            var currentLoadCellConduitCondition = LoadCellConduitCondition != null ? (OptionalGeneralConditionOptions?)LoadCellConduitCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellConduitCondition;
            var currentLoadCellReceiverCondition = LoadCellReceiverCondition != null ? (OptionalGeneralConditionOptions?)LoadCellReceiverCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellReceiverCondition;
            var currentLoadCellJunctionBoxCondition = LoadCellJunctionBoxCondition != null ? (OptionalGeneralConditionOptions?)LoadCellJunctionBoxCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellJunctionBoxCondition;
            var currentCheckRodCondition = CheckRodCondition != null ? (OptionalGeneralConditionOptions?)CheckRodCondition.Value : CurrentCertificate.ScaleConditionReport.CheckRodCondition;
            var currentTotalizerCondition = TotalizerCondition != null ? (OptionalGeneralConditionOptions?)TotalizerCondition.Value : CurrentCertificate.ScaleConditionReport.TotalizerCondition;
            var currentBearingCondition = BearingCondition != null ? (OptionalGeneralConditionOptions?)BearingCondition.Value : CurrentCertificate.ScaleConditionReport.BearingCondition;
            var currentSuspensionLinkCondition = SuspensionLinkCondition != null ? (OptionalGeneralConditionOptions?)SuspensionLinkCondition.Value : CurrentCertificate.ScaleConditionReport.SuspensionLinkCondition;
            var currentHydraulicLineCondition = HydraulicLineCondition != null ? (OptionalGeneralConditionOptions?)HydraulicLineCondition.Value : CurrentCertificate.ScaleConditionReport.HydraulicLineCondition;
            var currentMechanicalPivotCondition = MechanicalPivotCondition != null ? (OptionalGeneralConditionOptions?)MechanicalPivotCondition.Value : CurrentCertificate.ScaleConditionReport.MechanicalPivotCondition;
            // All 22 values are held in locals before any list is touched.
            var currentIndicatorCondition = IndicatorCondition != null ? (OptionalGeneralConditionOptions?)IndicatorCondition.Value : CurrentCertificate.ScaleConditionReport.IndicatorCondition;

            // Must sit between the two blocks: the captures above read the old items, and the
            // lookups below search the new ones.
            UpdateLists();

            // A null captured value, meaning neither a selection nor a report value, clears the
            // selection; otherwise the new item with the same value is chosen. Each assignment
            // goes through the setter, which raises a change notice and calls ReportUpdated.
            WeighbridgeCondition = currentWeighbridgeCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentWeighbridgeCondition) : null;
            DeckCondition = currentDeckCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentDeckCondition) : null;
            RampCondition = currentRampCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentRampCondition) : null;
            GapCoversCondition = currentGapCoversCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentGapCoversCondition) : null;
            BumpersCondition = currentBumpersCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentBumpersCondition) : null;
            TransitionsCondition = currentTransitionsCondition != null ? TransitionsConditionOptions.FirstOrDefault(x => x.Value == currentTransitionsCondition) : null;
            ApproachCondition = currentApproachCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentApproachCondition) : null;
            GuardRailsCondition = currentGuardRailsCondition != null ? OptionalGeneralStateOptions.FirstOrDefault(x => x.Value == currentGuardRailsCondition) : null;
            FoundationOverallCondition = currentFoundationOverallCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentFoundationOverallCondition) : null;
            FoundationDrainageCondition = currentFoundationDrainageCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentFoundationDrainageCondition) : null;
            LoadCellOverallCondition = currentLoadCellOverallCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellOverallCondition) : null;
            LoadCellWiringCondition = currentLoadCellWiringCondition != null ? LoadCellWiringConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellWiringCondition) : null;
            LoadCellConduitCondition = currentLoadCellConduitCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellConduitCondition) : null;
            LoadCellReceiverCondition = currentLoadCellReceiverCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellReceiverCondition) : null;
            LoadCellJunctionBoxCondition = currentLoadCellJunctionBoxCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellJunctionBoxCondition) : null;
            CheckRodCondition = currentCheckRodCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentCheckRodCondition) : null;
            TotalizerCondition = currentTotalizerCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentTotalizerCondition) : null;
            BearingCondition = currentBearingCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentBearingCondition) : null;
            SuspensionLinkCondition = currentSuspensionLinkCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentSuspensionLinkCondition) : null;
            HydraulicLineCondition = currentHydraulicLineCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentHydraulicLineCondition) : null;
            MechanicalPivotCondition = currentMechanicalPivotCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentMechanicalPivotCondition) : null;
            // If a captured value is no longer offered, for example after an entry is dropped from
            // UpdateLists, FirstOrDefault yields null and that part loses its selection.
            IndicatorCondition = currentIndicatorCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentIndicatorCondition) : null;
        }

        /// <summary>
        /// Empties and refills the five lists in a fixed order, which is also the item order within
        /// each list. Each item pairs an enum value with the Translations entry keyed by that
        /// value's name; for example, GeneralConditionOptions.Good is given Translations["Good"].
        /// Every call creates new item objects, so callers must re-select by value afterwards, as
        /// InitializeViewModel, UpdateTranslationsLocal and Restore do.
        /// </summary>
        private void UpdateLists()
        {
            // General list: three entries, Good, Acceptable and Poor, with no not-applicable
            // choice.
            GeneralConditionOptions.Clear();
            // The indexer is given the enum name, so adding a value to any list here also means
            // supplying a Translations entry under that name.
            GeneralConditionOptions.Add(new EnumListItem<GeneralConditionOptions>(CLV.Models.GeneralConditionOptions.Good, Translations[CLV.Models.GeneralConditionOptions.Good.ToString()]));
            GeneralConditionOptions.Add(new EnumListItem<GeneralConditionOptions>(CLV.Models.GeneralConditionOptions.Acceptable, Translations[CLV.Models.GeneralConditionOptions.Acceptable.ToString()]));
            GeneralConditionOptions.Add(new EnumListItem<GeneralConditionOptions>(CLV.Models.GeneralConditionOptions.Poor, Translations[CLV.Models.GeneralConditionOptions.Poor.ToString()]));

            // Optional list: the same three entries, followed by Na.
            OptionalGeneralConditionOptions.Clear();
            OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(CLV.Models.OptionalGeneralConditionOptions.Good, Translations[CLV.Models.OptionalGeneralConditionOptions.Good.ToString()]));
            OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(CLV.Models.OptionalGeneralConditionOptions.Acceptable, Translations[CLV.Models.OptionalGeneralConditionOptions.Acceptable.ToString()]));
            OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(CLV.Models.OptionalGeneralConditionOptions.Poor, Translations[CLV.Models.OptionalGeneralConditionOptions.Poor.ToString()]));
            // Na is added last, so it comes after Poor in the list.
            OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(CLV.Models.OptionalGeneralConditionOptions.Na, Translations[CLV.Models.OptionalGeneralConditionOptions.Na.ToString()]));

            // State list, used only by guard rails: Good, Acceptable, NeedsRepair and Na, in that
            // order.
            OptionalGeneralStateOptions.Clear();
            OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(CLV.Models.OptionalGeneralStateOptions.Good, Translations[CLV.Models.OptionalGeneralStateOptions.Good.ToString()]));
            OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(CLV.Models.OptionalGeneralStateOptions.Acceptable, Translations[CLV.Models.OptionalGeneralConditionOptions.Acceptable.ToString()]));
            OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(CLV.Models.OptionalGeneralStateOptions.NeedsRepair, Translations[CLV.Models.OptionalGeneralStateOptions.NeedsRepair.ToString()]));
            OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(CLV.Models.OptionalGeneralStateOptions.Na, Translations[CLV.Models.OptionalGeneralStateOptions.Na.ToString()]));

            // Transitions list: two entries, Good first.
            TransitionsConditionOptions.Clear();
            TransitionsConditionOptions.Add(new EnumListItem<TransitionsConditionOptions>(CLV.Models.TransitionsConditionOptions.Good, Translations[CLV.Models.TransitionsConditionOptions.Good.ToString()]));
            TransitionsConditionOptions.Add(new EnumListItem<TransitionsConditionOptions>(CLV.Models.TransitionsConditionOptions.NeedsAdjusting, Translations[CLV.Models.TransitionsConditionOptions.NeedsAdjusting.ToString()]));

            // Wiring list: four entries with no Na, so an unselected wiring part is saved as null
            // rather than as not-applicable.
            LoadCellWiringConditionOptions.Clear();
            LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(CLV.Models.LoadCellWiringConditionOptions.Good, Translations[CLV.Models.LoadCellWiringConditionOptions.Good.ToString()]));
            LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(CLV.Models.LoadCellWiringConditionOptions.Frayed, Translations[CLV.Models.LoadCellWiringConditionOptions.Frayed.ToString()]));
            LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(CLV.Models.LoadCellWiringConditionOptions.Corroded, Translations[CLV.Models.LoadCellWiringConditionOptions.Corroded.ToString()]));
            LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(CLV.Models.LoadCellWiringConditionOptions.Cut, Translations[CLV.Models.LoadCellWiringConditionOptions.Cut.ToString()]));
        }

        /// <summary>Saves values from view model to model</summary>
        protected override void Save()
        {
            // Base saving runs first. Each selection's enum value is then written to
            // ScaleConditionReport, with the null-conditional storing null for an unselected part
            // instead of throwing.
            base.Save();
            // For example, an unselected weighbridge stores null, which Restore later maps back to
            // no selection and UpdateTranslationsLocal treats as having no fallback value.
            CurrentCertificate.ScaleConditionReport.WeighbridgeCondition = WeighbridgeCondition?.Value;
            CurrentCertificate.ScaleConditionReport.DeckCondition = DeckCondition?.Value;
            CurrentCertificate.ScaleConditionReport.RampCondition = RampCondition?.Value;
            CurrentCertificate.ScaleConditionReport.GapCoversCondition = GapCoversCondition?.Value;
            CurrentCertificate.ScaleConditionReport.BumpersCondition = BumpersCondition?.Value;
            CurrentCertificate.ScaleConditionReport.TransitionsCondition = TransitionsCondition?.Value;
            CurrentCertificate.ScaleConditionReport.ApproachCondition = ApproachCondition?.Value;
            // Guard rails stores an OptionalGeneralStateOptions value, so the report's field has
            // to accept that type and not the optional condition type.
            CurrentCertificate.ScaleConditionReport.GuardRailsCondition = GuardRailsCondition?.Value;
            CurrentCertificate.ScaleConditionReport.FoundationOverallCondition = FoundationOverallCondition?.Value;
            CurrentCertificate.ScaleConditionReport.FoundationDrainageCondition = FoundationDrainageCondition?.Value;
            CurrentCertificate.ScaleConditionReport.LoadCellOverallCondition = LoadCellOverallCondition?.Value;
            CurrentCertificate.ScaleConditionReport.LoadCellWiringCondition = LoadCellWiringCondition?.Value;
            CurrentCertificate.ScaleConditionReport.LoadCellConduitCondition = LoadCellConduitCondition?.Value;
            CurrentCertificate.ScaleConditionReport.LoadCellReceiverCondition = LoadCellReceiverCondition?.Value;
            CurrentCertificate.ScaleConditionReport.LoadCellJunctionBoxCondition = LoadCellJunctionBoxCondition?.Value;
            CurrentCertificate.ScaleConditionReport.CheckRodCondition = CheckRodCondition?.Value;
            CurrentCertificate.ScaleConditionReport.TotalizerCondition = TotalizerCondition?.Value;
            CurrentCertificate.ScaleConditionReport.BearingCondition = BearingCondition?.Value;
            CurrentCertificate.ScaleConditionReport.SuspensionLinkCondition = SuspensionLinkCondition?.Value;
            CurrentCertificate.ScaleConditionReport.HydraulicLineCondition = HydraulicLineCondition?.Value;
            CurrentCertificate.ScaleConditionReport.MechanicalPivotCondition = MechanicalPivotCondition?.Value;
            CurrentCertificate.ScaleConditionReport.IndicatorCondition = IndicatorCondition?.Value;
        }

        /// <summary>Restores the view model from the disk</summary>
        /// <param name="option">The restore option</param>
        public override void Restore(Options option)
        {
            // Base restore runs first. The lists are then rebuilt before the selections are looked
            // up, since the lookups search them.
            base.Restore(option);
            UpdateLists();
            // Selections come from ScaleConditionReport rather than Specification, so a restored
            // screen shows what Save stored. A null stored value matches no item and leaves the
            // part unselected, and each assignment calls ReportUpdated, leaving IsReportUpdated
            // true after a restore.
            WeighbridgeCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.WeighbridgeCondition);
            DeckCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.DeckCondition);
            RampCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.RampCondition);
            GapCoversCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.GapCoversCondition);
            BumpersCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.BumpersCondition);
            TransitionsCondition = TransitionsConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.TransitionsCondition);
            ApproachCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.ApproachCondition);
            GuardRailsCondition = OptionalGeneralStateOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.GuardRailsCondition);
            FoundationOverallCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.FoundationOverallCondition);
            FoundationDrainageCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.FoundationDrainageCondition);
            LoadCellOverallCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellOverallCondition);
            LoadCellWiringCondition = LoadCellWiringConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellWiringCondition);
            LoadCellConduitCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellConduitCondition);
            LoadCellReceiverCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellReceiverCondition);
            LoadCellJunctionBoxCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellJunctionBoxCondition);
            CheckRodCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.CheckRodCondition);
            TotalizerCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.TotalizerCondition);
            BearingCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.BearingCondition);
            SuspensionLinkCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.SuspensionLinkCondition);
            HydraulicLineCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.HydraulicLineCondition);
            MechanicalPivotCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.MechanicalPivotCondition);
            IndicatorCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.IndicatorCondition);
        }
        /// <summary>Determines whether this screen ShouldDisplay</summary>
        /// <returns><value>TRUE</value> if the screen should display; otherwise <value>FALSE</value></returns>
        public override bool ShouldDisplay()
        {
            // All three conditions must hold: the base display rules, the certificate's
            // PerformScaleConditionReport flag, and a device that IsVehicleDevice. For example, a
            // vehicle device whose certificate has the flag off hides the screen.
            return base.ShouldDisplay() && CurrentCertificate.PerformScaleConditionReport && CurrentCertificate.Device.IsVehicleDevice;
        }

        public void ReportUpdated()
        {
            // Called from every selection setter, including the assignments made during
            // initialization, restore and translation rebuilds. It only sets the flag; clearing it
            // is left to InitializeViewModel.
            IsReportUpdated = true;
        }

        /// <summary>Updates Parent Errors collection to reflect any errors reported by the child view models</summary>
        public override void UpdateParentErrors()
        {
            //this screen does not have any validation so this function can just leave blank
        }

        /// <summary>Updates Parent Messages collection to reflect any messages reported by the child view models</summary>
        public override void UpdateParentMessages()
        {
            //this screen does not have any validation so this function can just leave blank
        }

        /// <summary>
        /// Returns a IEnumerable of all the messages of all child view models
        /// </summary>
        /// <returns>IEnumerable of all the messages of all child view models</returns>
        public override IEnumerable<Message> GetChildMessages()
        {
            // With no validation on this screen there are no child messages, so an empty sequence
            // is returned rather than null, and callers can enumerate it directly.
            return Enumerable.Empty<Message>();
        }

        #endregion

        /// <summary>
        /// Gets or sets the WeighbridgeCondition.
        /// </summary>
        public EnumListItem<GeneralConditionOptions> WeighbridgeCondition { get { return _weighbridgeCondition; } set { _weighbridgeCondition = value; RaisePropertyChanged(() => WeighbridgeCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the DeckCondition.
        /// </summary>
        public EnumListItem<GeneralConditionOptions> DeckCondition { get { return _deckCondition; } set { _deckCondition = value; RaisePropertyChanged(() => DeckCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the RampCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> RampCondition { get { return _rampCondition; } set { _rampCondition = value; RaisePropertyChanged(() => RampCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the GapCoversCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> GapCoversCondition { get { return _gapCoversCondition; } set { _gapCoversCondition = value; RaisePropertyChanged(() => GapCoversCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the BumpersCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> BumpersCondition { get { return _bumpersCondition; } set { _bumpersCondition = value; RaisePropertyChanged(() => BumpersCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the TransitionsCondition.
        /// </summary>
        public EnumListItem<TransitionsConditionOptions> TransitionsCondition { get { return _transitionsCondition; } set { _transitionsCondition = value; RaisePropertyChanged(() => TransitionsCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the ApproachCondition.
        /// </summary>
        public EnumListItem<GeneralConditionOptions> ApproachCondition { get { return _approachCondition; } set { _approachCondition = value; RaisePropertyChanged(() => ApproachCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the GuardRailsCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralStateOptions> GuardRailsCondition { get { return _guardRailsCondition; } set { _guardRailsCondition = value; RaisePropertyChanged(() => GuardRailsCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the FoundationOverallCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> FoundationOverallCondition { get { return _foundationOverallCondition; } set { _foundationOverallCondition = value; RaisePropertyChanged(() => FoundationOverallCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the FoundationDrainageCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> FoundationDrainageCondition { get { return _foundationDrainageCondition; } set { _foundationDrainageCondition = value; RaisePropertyChanged(() => FoundationDrainageCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the LoadCellOverallCondition.
        /// </summary>
        public EnumListItem<GeneralConditionOptions> LoadCellOverallCondition { get { return _loadCellOverallCondition; } set { _loadCellOverallCondition = value; RaisePropertyChanged(() => LoadCellOverallCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the LoadCellWiringCondition.
        /// </summary>
        public EnumListItem<LoadCellWiringConditionOptions> LoadCellWiringCondition { get { return _loadCellWiringCondition; } set { _loadCellWiringCondition = value; RaisePropertyChanged(() => LoadCellWiringCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the LoadCellConduitCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> LoadCellConduitCondition { get { return _loadCellConduitCondition; } set { _loadCellConduitCondition = value; RaisePropertyChanged(() => LoadCellConduitCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the LoadCellReceiverCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> LoadCellReceiverCondition { get { return _loadCellReceiverCondition; } set { _loadCellReceiverCondition = value; RaisePropertyChanged(() => LoadCellReceiverCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the LoadCellJunctionBoxCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> LoadCellJunctionBoxCondition { get { return _loadCellJunctionBoxCondition; } set { _loadCellJunctionBoxCondition = value; RaisePropertyChanged(() => LoadCellJunctionBoxCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the CheckRodCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> CheckRodCondition { get { return _checkRodCondition; } set { _checkRodCondition = value; RaisePropertyChanged(() => CheckRodCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the TotalizerCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> TotalizerCondition { get { return _totalizerCondition; } set { _totalizerCondition = value; RaisePropertyChanged(() => TotalizerCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the BearingCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> BearingCondition { get { return _bearingCondition; } set { _bearingCondition = value; RaisePropertyChanged(() => BearingCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the SuspensionLinkCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> SuspensionLinkCondition { get { return _suspensionLinkCondition; } set { _suspensionLinkCondition = value; RaisePropertyChanged(() => SuspensionLinkCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the HydraulicLineCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> HydraulicLineCondition { get { return _hydraulicLineCondition; } set { _hydraulicLineCondition = value; RaisePropertyChanged(() => HydraulicLineCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the MechanicalPivotCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> MechanicalPivotCondition { get { return _mechanicalPivotCondition; } set { _mechanicalPivotCondition = value; RaisePropertyChanged(() => MechanicalPivotCondition); ReportUpdated(); } }
        /// <summary>
        /// Gets or sets the IndicatorCondition.
        /// </summary>
        public EnumListItem<OptionalGeneralConditionOptions> IndicatorCondition { get { return _indicatorCondition; } set { _indicatorCondition = value; RaisePropertyChanged(() => IndicatorCondition); ReportUpdated(); } }
    }
}
