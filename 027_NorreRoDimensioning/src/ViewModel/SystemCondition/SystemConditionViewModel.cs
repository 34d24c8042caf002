/*
 * Presents the system condition inspection of a dimensioning certificate as bindable ratings, one
 * nullable enum per checked component, plus the date the inspection was last performed. The
 * constructor builds the drop-down option lists first, then copies every rating and the date from
 * CurrentCertificate.TestProcedures.SystemCondition, and Save writes the same values back. Each
 * rating setter raises a change notification and sets LastPerformedDateNeedsUpdate, while setting
 * LastPerformedDate clears that flag and sets LastPerformedDateUpdated. The two flags therefore
 * show whether ratings changed after the date was last set. Translation changes refresh the
 * display text of the option lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel.SystemCondition
{
    /// <summary>
    /// Single-screen test view model with no child view models. It keeps its own copies of the
    /// ratings in the fields below, apart from the certificate model, until Save copies them
    /// across.
    /// </summary>
    public class SystemConditionViewModel : DimensioningBaseTestViewModel
    {
        /// <summary>
        /// Creates the System Condition view model.
        /// </summary>
        /// <param name="baseViewModel">The container view model.</param>
        public static SystemConditionViewModel CreateSystemConditionViewModel(DimensioningTestContainerViewModel baseViewModel)
        {
            // Passes position 0 and the enum member's name as the screen name to the base, so the
            // screen name here is the text "SystemCondition" that ToString gives for that member.
            return new SystemConditionViewModel(baseViewModel,0,DimensioningTest.SystemCondition.ToString());
        }

        /// <summary>
        /// Private, so instances come only from CreateSystemConditionViewModel.
        /// </summary>
        private SystemConditionViewModel(DimensioningTestContainerViewModel baseViewModel, int position, string screenName)
            : base(baseViewModel, position, screenName)
        {
            // Drop-downs are built before the values are loaded because InitializeDropDowns calls
            // TranslationsUpdated, which dereferences four of the collections and would hit null
            // if they did not exist yet.
            InitializeDropDowns();
            // Loads values through the public setters, so notifications fire and the update flags
            // change during loading. InitializeTest resets both flags at its end, so a freshly
            // opened screen shows no pending date change.
            InitializeTest();
        }
        #region GoodAcceptable
        /// <summary>
        /// Every rating below follows the same pattern: a nullable backing field, where null leaves
        /// the rating unset, and a setter that stores the value, raises PropertyChanged with the
        /// property's name and sets LastPerformedDateNeedsUpdate.
        /// </summary>
        private GoodAcceptablePoorNaOption? auxiliaryOutputsEmergencyStop;
        public GoodAcceptablePoorNaOption? AuxiliaryOutputsEmergencyStop
        {
            get { return auxiliaryOutputsEmergencyStop; }
            set
            {
                // The setter has no equality check, so assigning the same value again still raises
                // the notification and sets the date flag. For example, setting Good on an item
                // already rated Good still marks the date as needing an update.
                auxiliaryOutputsEmergencyStop = value;
                // The string must match the property name exactly for bindings to refresh, so
                // renaming the property means changing this literal too.
                RaisePropertyChanged("AuxiliaryOutputsEmergencyStop");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? auxiliaryOutputsTrafficLights;
        public GoodAcceptablePoorNaOption? AuxiliaryOutputsTrafficLights
        {
            get { return auxiliaryOutputsTrafficLights; }
            set
            {
                auxiliaryOutputsTrafficLights = value;
                RaisePropertyChanged("AuxiliaryOutputsTrafficLights");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? auxiliaryOutputsTrafficUninterruptedPowerSupport;
        public GoodAcceptablePoorNaOption? AuxiliaryOutputsTrafficUninterruptedPowerSupport
        {
            get { return auxiliaryOutputsTrafficUninterruptedPowerSupport; }
            set
            {
                auxiliaryOutputsTrafficUninterruptedPowerSupport = value;
                RaisePropertyChanged("AuxiliaryOutputsTrafficUninterruptedPowerSupport");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? dimensionerAlignment;
        public GoodAcceptablePoorNaOption? DimensionerAlignment
        {
            get { return dimensionerAlignment; }
            set
            {
                dimensionerAlignment = value;
                RaisePropertyChanged("DimensionerAlignment");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? dimensionerEncoder;
        public GoodAcceptablePoorNaOption? DimensionerEncoder
        {
            get { return dimensionerEncoder; }
            set
            {
                dimensionerEncoder = value;
                RaisePropertyChanged("DimensionerEncoder");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? dimensionerCables;
        public GoodAcceptablePoorNaOption? DimensionerCables
        {
            get { return dimensionerCables; }
            set
            {
                dimensionerCables = value;
                RaisePropertyChanged("DimensionerCables");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? dimensionerIndicatorCables;
        public GoodAcceptablePoorNaOption? DimensionerIndicatorCables
        {
            get { return dimensionerIndicatorCables; }
            set
            {
                dimensionerIndicatorCables = value;
                RaisePropertyChanged("DimensionerIndicatorCables");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? dimensionerIndicatorKeypad;
        public GoodAcceptablePoorNaOption? DimensionerIndicatorKeypad
        {
            get { return dimensionerIndicatorKeypad; }
            set
            {
                dimensionerIndicatorKeypad = value;
                RaisePropertyChanged("DimensionerIndicatorKeypad");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? dimensionerIndicatorScreen;
        public GoodAcceptablePoorNaOption? DimensionerIndicatorScreen
        {
            get { return dimensionerIndicatorScreen; }
            set
            {
                dimensionerIndicatorScreen = value;
                RaisePropertyChanged("DimensionerIndicatorScreen");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? dimensionerWindowGlass;
        public GoodAcceptablePoorNaOption? DimensionerWindowGlass
        {
            get { return dimensionerWindowGlass; }
            set
            {
                dimensionerWindowGlass = value;
                RaisePropertyChanged("DimensionerWindowGlass");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? handheldBarcodeReaderCables;
        public GoodAcceptablePoorNaOption? HandheldBarcodeReaderCables
        {
            get { return handheldBarcodeReaderCables; }
            set
            {
                handheldBarcodeReaderCables = value;
                RaisePropertyChanged("HandheldBarcodeReaderCables");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? handheldBarcodeReaderDevice;
        public GoodAcceptablePoorNaOption? HandheldBarcodeReaderDevice
        {
            get { return handheldBarcodeReaderDevice; }
            set
            {
                handheldBarcodeReaderDevice = value;
                RaisePropertyChanged("HandheldBarcodeReaderDevice");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? inboundConveyorBelt;
        public GoodAcceptablePoorNaOption? InboundConveyorBelt
        {
            get { return inboundConveyorBelt; }
            set
            {
                inboundConveyorBelt = value;
                RaisePropertyChanged("InboundConveyorBelt");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        /// <summary>
        /// Levelness ratings use GoodNeedsAdjustmentNaOption instead of the good/acceptable/poor
        /// scale, and the option lists with that item type are the two GoodNeedsAdjustment
        /// collections.
        /// </summary>
        private GoodNeedsAdjustmentNaOption? inboundConveyorLevelness;
        public GoodNeedsAdjustmentNaOption? InboundConveyorLevelness
        {
            get { return inboundConveyorLevelness; }
            set
            {
                inboundConveyorLevelness = value;
                RaisePropertyChanged("InboundConveyorLevelness");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? inboundConveyorPhotoEyes;
        public GoodAcceptablePoorNaOption? InboundConveyorPhotoEyes
        {
            get { return inboundConveyorPhotoEyes; }
            set
            {
                inboundConveyorPhotoEyes = value;
                RaisePropertyChanged("InboundConveyorPhotoEyes");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? inboundConveyorRollers;
        public GoodAcceptablePoorNaOption? InboundConveyorRollers
        {
            get { return inboundConveyorRollers; }
            set
            {
                inboundConveyorRollers = value;
                RaisePropertyChanged("InboundConveyorRollers");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        /// <summary>
        /// Date of the last inspection. Unlike the ratings, setting it clears the needs-update flag
        /// instead of raising it.
        /// </summary>
        private DateTime? lastPerformedDate;
        public DateTime? LastPerformedDate
        {
            get { return lastPerformedDate; }
            set
            {
                lastPerformedDate = value;
                RaisePropertyChanged("LastPerformedDate");
                // After any date assignment, NeedsUpdate is false and Updated is true until a
                // rating setter sets NeedsUpdate again. Example: rate a belt (NeedsUpdate becomes
                // true), then set a date (NeedsUpdate false, Updated true), then rate a roller
                // (NeedsUpdate true again, Updated stays true).
                LastPerformedDateNeedsUpdate = false;
                LastPerformedDateUpdated = true;

            }
        }

        /// <summary>
        /// True when a rating was assigned after the date was last set. It raises its own
        /// notification so bindings see the change, and only this class can change it.
        /// </summary>
        private bool lastPerformedDateNeedsUpdate;
        public bool LastPerformedDateNeedsUpdate 
        {
            get { return lastPerformedDateNeedsUpdate; }
            private set { lastPerformedDateNeedsUpdate = value;
                RaisePropertyChanged("LastPerformedDateNeedsUpdate"); }
        }

        /// <summary>
        /// Set true by any date assignment and reset only in InitializeTest. Unlike NeedsUpdate, it
        /// raises no change notification, so bindings are not refreshed when it changes.
        /// </summary>
        public bool LastPerformedDateUpdated { get; private set; }
        private GoodAcceptablePoorNaOption? measuringSurfaceConveyorBelt;
        public GoodAcceptablePoorNaOption? MeasuringSurfaceConveyorBelt
        {
            get { return measuringSurfaceConveyorBelt; }
            set
            {
                measuringSurfaceConveyorBelt = value;
                RaisePropertyChanged("MeasuringSurfaceConveyorBelt");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? measuringSurfaceDimZoneOutline;
        public GoodAcceptablePoorNaOption? MeasuringSurfaceDimZoneOutline
        {
            get { return measuringSurfaceDimZoneOutline; }
            set
            {
                measuringSurfaceDimZoneOutline = value;
                RaisePropertyChanged("MeasuringSurfaceDimZoneOutline");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodNeedsAdjustmentNaOption? measuringSurfaceLevelness;
        public GoodNeedsAdjustmentNaOption? MeasuringSurfaceLevelness
        {
            get { return measuringSurfaceLevelness; }
            set
            {
                measuringSurfaceLevelness = value;
                RaisePropertyChanged("MeasuringSurfaceLevelness");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? measuringSurfacePhotoEyes;
        public GoodAcceptablePoorNaOption? MeasuringSurfacePhotoEyes
        {
            get { return measuringSurfacePhotoEyes; }
            set
            {
                measuringSurfacePhotoEyes = value;
                RaisePropertyChanged("MeasuringSurfacePhotoEyes");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? measuringSurfaceRollers;
        public GoodAcceptablePoorNaOption? MeasuringSurfaceRollers
        {
            get { return measuringSurfaceRollers; }
            set
            {
                measuringSurfaceRollers = value;
                RaisePropertyChanged("MeasuringSurfaceRollers");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? measuringSurfaceTable;
        public GoodAcceptablePoorNaOption? MeasuringSurfaceTable
        {
            get { return measuringSurfaceTable; }
            set
            {
                measuringSurfaceTable = value;
                RaisePropertyChanged("MeasuringSurfaceTable");
                LastPerformedDateNeedsUpdate = true;
            }
        }
        
        /// <summary>
        /// Vibration is the only rating on the GoodModerateVigorousNaOption scale, which matches
        /// the item type of GoodModerateVigorousCollection.
        /// </summary>
        private GoodModerateVigorousNaOption? measuringSurfaceVibration;
        public GoodModerateVigorousNaOption? MeasuringSurfaceVibration
        {
            get { return measuringSurfaceVibration; }
            set
            {
                measuringSurfaceVibration= value;
                RaisePropertyChanged("MeasuringSurfaceVibration");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? outboundConveyorBelt;
        public GoodAcceptablePoorNaOption? OutboundConveyorBelt
        {
            get { return outboundConveyorBelt; }
            set
            {
                outboundConveyorBelt = value;
                RaisePropertyChanged("OutboundConveyorBelt");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodNeedsAdjustmentNaOption? outboundConveyorLevelness;
        public GoodNeedsAdjustmentNaOption? OutboundConveyorLevelness
        {
            get { return outboundConveyorLevelness; }
            set
            {
                outboundConveyorLevelness = value;
                RaisePropertyChanged("OutboundConveyorLevelness");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? outboundConveyorPhotoEyes;
        public GoodAcceptablePoorNaOption? OutboundConveyorPhotoEyes
        {
            get { return outboundConveyorPhotoEyes; }
            set
            {
                outboundConveyorPhotoEyes = value;
                RaisePropertyChanged("OutboundConveyorPhotoEyes");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? outboundConveyorRollers;
        public GoodAcceptablePoorNaOption? OutboundConveyorRollers
        {
            get { return outboundConveyorRollers; }
            set
            {
                outboundConveyorRollers = value;
                RaisePropertyChanged("OutboundConveyorRollers");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? supportStructureFoundation;
        public GoodAcceptablePoorNaOption? SupportStructureFoundation
        {
            get { return supportStructureFoundation; }
            set
            {
                supportStructureFoundation = value;
                RaisePropertyChanged("SupportStructureFoundation");
                LastPerformedDateNeedsUpdate = true;
            }
        }

        private GoodAcceptablePoorNaOption? supportStructureSupportStand;
        public GoodAcceptablePoorNaOption? SupportStructureSupportStand
        {
            get { return supportStructureSupportStand; }
            set
            {
                supportStructureSupportStand = value;
                RaisePropertyChanged("SupportStructureSupportStand");
                LastPerformedDateNeedsUpdate = true;
            }
        }
        #endregion

        #region GoodAcceptableCollections
        /// <summary>
        /// Option lists for the drop-downs, filled in InitializeDropDowns. The two lists without Na
        /// in their names leave out the Na member. GoodModerateVigorousCollection also has no Na in
        /// its name, but it keeps every member.
        /// </summary>
        public ObservableCollection<EnumListItem<GoodAcceptablePoorNaOption>> GoodAcceptablePoorCollection { get; set; }
        public ObservableCollection<EnumListItem<GoodAcceptablePoorNaOption>> GoodAcceptablePoorNaCollection { get; set; }
        public ObservableCollection<EnumListItem<GoodModerateVigorousNaOption>> GoodModerateVigorousCollection { get; set; }
        public ObservableCollection<EnumListItem<GoodNeedsAdjustmentNaOption>> GoodNeedsAdjustmentCollection { get; set; }
        public ObservableCollection<EnumListItem<GoodNeedsAdjustmentNaOption>> GoodNeedsAdjustmentNaCollection { get; set; }
        #endregion
        #region Top Level methods

        /// <summary>
        /// Returns a new empty list on each call, so this screen gives the base class no child view
        /// models, and anything a caller adds to the returned list is not kept.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get { return new List<BaseValidatingViewModel>(); }
        }

        public override void Restore()
        {
            base.Restore();
            // The base restore runs first, and then focus validity is set to true whatever state
            // the base left it in.
            IsFocusValid = true;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save()
        {
            // Copies every rating and the date into the certificate's SystemCondition model
            // through Use. The update flags are not saved and keep their current values.
            CurrentCertificate.TestProcedures.SystemCondition.Use(p =>
            {
                p.AuxiliaryOutputsEmergencyStop = AuxiliaryOutputsEmergencyStop;
                p.AuxiliaryOutputsTrafficLights = AuxiliaryOutputsTrafficLights;
                p.AuxiliaryOutputsTrafficUninterruptedPowerSupport = AuxiliaryOutputsTrafficUninterruptedPowerSupport;
                p.DimensionerAlignment = DimensionerAlignment;
                p.DimensionerEncoder = DimensionerEncoder;
                p.DimensionerCables = DimensionerCables;
                p.DimensionerIndicatorCables = DimensionerIndicatorCables;
                p.DimensionerIndicatorKeypad = DimensionerIndicatorKeypad;
                p.DimensionerIndicatorScreen = DimensionerIndicatorScreen;
                p.DimensionerWindowGlass = DimensionerWindowGlass;
                p.HandheldBarcodeReaderCables = HandheldBarcodeReaderCables;
                p.HandheldBarcodeReaderDevice = HandheldBarcodeReaderDevice;
                p.InboundConveyorPhotoEyes = InboundConveyorPhotoEyes;
                p.InboundConveyorBelt = InboundConveyorBelt;
                p.InboundConveyorLevelness = InboundConveyorLevelness;
                p.InboundConveyorRollers = InboundConveyorRollers;
                p.MeasuringSurfacePhotoEyes = MeasuringSurfacePhotoEyes;
                p.MeasuringSurfaceConveyorBelt = MeasuringSurfaceConveyorBelt;
                p.MeasuringSurfaceDimZoneOutline = MeasuringSurfaceDimZoneOutline;
                p.MeasuringSurfaceLevelness = MeasuringSurfaceLevelness;
                p.MeasuringSurfaceRollers = MeasuringSurfaceRollers;
                p.MeasuringSurfaceTable = MeasuringSurfaceTable;
                p.MeasuringSurfaceVibration = MeasuringSurfaceVibration;
                p.OutboundConveyorPhotoEyes = OutboundConveyorPhotoEyes;
                p.OutboundConveyorBelt = OutboundConveyorBelt;
                p.OutboundConveyorLevelness = OutboundConveyorLevelness;
                p.OutboundConveyorRollers = OutboundConveyorRollers;
                p.SupportStructureFoundation = SupportStructureFoundation;
                p.SupportStructureSupportStand = SupportStructureSupportStand;
                // The date is saved as it currently stands, whether or not
                // LastPerformedDateNeedsUpdate is set.
                p.LastPerformedDate = LastPerformedDate;
            });
        }

        #endregion
        #region Private methods
        #region Driver methods
        /// <summary>
        /// Runs when translations change and once from InitializeDropDowns. The base handler runs
        /// first, then the item text of each listed collection is refreshed from Translations.
        /// </summary>
        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            GoodAcceptablePoorCollection.UpdateEnumListTranslations(Translations);
            GoodAcceptablePoorNaCollection.UpdateEnumListTranslations(Translations);
            GoodModerateVigorousCollection.UpdateEnumListTranslations(Translations);
            GoodNeedsAdjustmentCollection.UpdateEnumListTranslations(Translations);
        }

        #endregion
        /// <summary>
        /// Initializes the Drop down collections.
        /// </summary>
        private void InitializeDropDowns()
        {
            // Each list is built the same way: GetEnumStringValues yields pairs for the enum, each
            // pair's Key is cast back to the enum, and the enum and the pair's Value are wrapped
            // in an EnumListItem. For this list, items whose enum Value is Na are then filtered
            // out.
            GoodAcceptablePoorCollection =
                new ObservableCollection<EnumListItem<GoodAcceptablePoorNaOption>>(
                    PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(GoodAcceptablePoorNaOption)).Select(
                            x => new EnumListItem<GoodAcceptablePoorNaOption>((GoodAcceptablePoorNaOption) x.Key, x.Value))
                        .Where(x => x.Value != GoodAcceptablePoorNaOption.Na));
            // Same source with no filter, so this list keeps Na alongside the other members.
            GoodAcceptablePoorNaCollection =
                new ObservableCollection<EnumListItem<GoodAcceptablePoorNaOption>>(
                    PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(GoodAcceptablePoorNaOption)).Select(
                            x => new EnumListItem<GoodAcceptablePoorNaOption>((GoodAcceptablePoorNaOption) x.Key, x.Value))
                        );
            // No Na filter is applied here, so every GoodModerateVigorousNaOption member returned
            // by GetEnumStringValues appears in the list.
            GoodModerateVigorousCollection =
                new ObservableCollection<EnumListItem<GoodModerateVigorousNaOption>>(
                    PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(GoodModerateVigorousNaOption)).Select(
                            x => new EnumListItem<GoodModerateVigorousNaOption>((GoodModerateVigorousNaOption) x.Key, x.Value))
                        );
            // ToList runs the projection once, so both GoodNeedsAdjustment collections below hold
            // the same EnumListItem instances. Without it, each collection would enumerate the
            // query again and get its own new items.
            var temp = PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(GoodNeedsAdjustmentNaOption)).Select(
                x => new EnumListItem<GoodNeedsAdjustmentNaOption>((GoodNeedsAdjustmentNaOption)x.Key, x.Value)).ToList();
            // Where compares each item's enum Value and drops Na, while the full list below keeps
            // it.
            GoodNeedsAdjustmentCollection = new ObservableCollection<EnumListItem<GoodNeedsAdjustmentNaOption>>(
                    temp.Where(x => x.Value != GoodNeedsAdjustmentNaOption.Na));
            // Contains every item in temp, including Na, and shares its non-Na item instances with
            // GoodNeedsAdjustmentCollection.
            GoodNeedsAdjustmentNaCollection = new ObservableCollection<EnumListItem<GoodNeedsAdjustmentNaOption>>(temp);
            // Applies the current translations to the new lists straight away, so they carry
            // translated text before any translation change event arrives.
            TranslationsUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initializes the test.
        /// </summary>
        private void InitializeTest()
        {
            // Reads from the same model object that Save writes to, so a save followed by a new
            // instance of this screen loads the saved ratings.
            var model = CurrentCertificate.TestProcedures.SystemCondition;
            AuxiliaryOutputsEmergencyStop = model.AuxiliaryOutputsEmergencyStop;
            AuxiliaryOutputsTrafficLights = model.AuxiliaryOutputsTrafficLights;
            AuxiliaryOutputsTrafficUninterruptedPowerSupport = model.AuxiliaryOutputsTrafficUninterruptedPowerSupport;
            DimensionerAlignment = model.DimensionerAlignment;
            DimensionerEncoder = model.DimensionerEncoder;
            DimensionerCables = model.DimensionerCables;
            DimensionerIndicatorCables = model.DimensionerIndicatorCables;
            DimensionerIndicatorKeypad = model.DimensionerIndicatorKeypad;
            DimensionerIndicatorScreen = model.DimensionerIndicatorScreen;
            DimensionerWindowGlass = model.DimensionerWindowGlass;
            HandheldBarcodeReaderCables = model.HandheldBarcodeReaderCables;
            HandheldBarcodeReaderDevice = model.HandheldBarcodeReaderDevice;
            InboundConveyorPhotoEyes = model.InboundConveyorPhotoEyes;
            InboundConveyorBelt = model.InboundConveyorBelt;
            InboundConveyorLevelness = model.InboundConveyorLevelness;
            InboundConveyorRollers = model.InboundConveyorRollers;
            MeasuringSurfacePhotoEyes = model.MeasuringSurfacePhotoEyes;
            MeasuringSurfaceConveyorBelt = model.MeasuringSurfaceConveyorBelt;
            MeasuringSurfaceDimZoneOutline = model.MeasuringSurfaceDimZoneOutline;
            MeasuringSurfaceLevelness = model.MeasuringSurfaceLevelness;
            MeasuringSurfaceRollers = model.MeasuringSurfaceRollers;
            MeasuringSurfaceTable = model.MeasuringSurfaceTable;
            MeasuringSurfaceVibration = model.MeasuringSurfaceVibration;
            OutboundConveyorPhotoEyes = model.OutboundConveyorPhotoEyes;
            OutboundConveyorBelt = model.OutboundConveyorBelt;
            OutboundConveyorLevelness = model.OutboundConveyorLevelness;
            OutboundConveyorRollers = model.OutboundConveyorRollers;
            SupportStructureFoundation = model.SupportStructureFoundation;
            SupportStructureSupportStand = model.SupportStructureSupportStand;
            // The date is loaded last because its setter clears the NeedsUpdate flag that each
            // rating assignment above has just set.
            LastPerformedDate = model.LastPerformedDate;
            // Both flags are reset here because the date setter has just set Updated to true.
            // After loading, neither flag reports a change, so only later assignments set them.
            LastPerformedDateNeedsUpdate = false;
            LastPerformedDateUpdated = false;
        }
        #endregion
    }
}
