/*
 * Supplies the English text for a preventative maintenance checklist screen: a title,
 * identification field labels, section headings, checklist item descriptions, recommendation
 * labels, short option words and two message texts. Init overrides the base Translation method and
 * assigns every string through the property setters. Each property forwards to the base class's
 * Get and Set, so this class keeps no storage of its own. Code that builds the checklist reads the
 * properties, and any code that swaps in other text writes them.
 */
using PRIRONOR.Translations;
using System;
using System.Collections.Generic;
using System.Text;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance
{
    /// <summary>
    /// Both arguments go to the library's Translation attribute; nothing in this class reads them
    /// back.
    /// </summary>
    [Translation("Awicc", "PreventativeMaintenance")]
    public class PreventativeMaintenanceTranslations : Translation
    {
        /// <summary>
        /// Each assignment goes through a setter, so every value is handed to the base class by Set
        /// rather than kept in a field here. Order is irrelevant: each line sets a different
        /// property, and none reads another. Every property declared below is assigned once here,
        /// so a new property needs its own line here to carry English text.
        /// </summary>
        protected override void Init()
        {

            // Title and PreventativeMaintenance, set further down, hold the same words but are
            // separate properties, so editing one leaves the other unchanged.
            Title = "Preventative Maintenance";
            ReasonForVisit = "Reason for visit";
            // Labels for identification fields; the "(S/N)" suffix marks a serial number entry,
            // and unlike the checklist items these labels carry no Power note.
            LoadcellSN = "Loadcell (S/N)";
            XRTC = "XRTC (S/N)";
            FirmwareLoadcell = "Firmware Loadcell";
            FirmwareCW = "Firmware CW";
            VisitRefNo = "Visit ref. no.";
            // Checklist item texts share one shape: component name, a colon, the condition to
            // check, then a Power note in parentheses saying whether the machine is on or off
            // during that check.
            SupportFrame = "Support Frame: Clean, rust-free and in good condition, all connections properly fitted (Power: OFF)";
            FixedFeet = "Fixed Feet: Fitted securely and in good condition; counter nut tightened to the frame properly (Power: OFF)";
            Casters = "Casters: (If fitted) Fitted securely, smooth operation ensured (Power: OFF)";
            Comments = "Comments";
            // One of the few items checked with the power ON, like LoadCellPowerOn,
            // MoveableGuards, Interlocks, TerminalHMi, EmergencyStop and ControlsOnOff.
            WeighingConveyorCables = "Weighing Conveyor & Cables:No contact to any otherparts (Power: ON)";
            // Loadcell is a bare label, while LoadCellPowerOn holds the full powered-on loadcell
            // check; they are two independent properties with differently cased names.
            Loadcell = "Loadcell";
            LoadCellPowerOn = "Loadcell: Free of visible vibration, no fitted connected properly, free of debris, grounded properly (Power: ON)";
            AirSupplySystem = "Air Supply System: Includes hoses, tank, cylinders, valves, etc., free of leakage (Power: Off)";
            MaintenanceUnit = "Maintenance Unit: Clean and in good condition and free of liquid/condensate (Power: Off)";
            HosesConnectors = "Hoses & Connectors: Clean and in good condition, joints connected securely and not leaking, free of water (Power: Off)";
            PressureMonitoring = "Pressure Monitoring: Clean and in good condition, mounted securely (Power: Off)";
            // Built by concatenation with Environment.NewLine, so this text breaks after the first
            // sentence; the break is "\r\n" on Windows and "\n" on Unix-like systems, and the
            // second line starts with the space kept at the front of its literal.
            RejectDevice = "Reject Device: Gaskets and seals are intact and good condition (if fitted);" + Environment.NewLine +
                            " Reject device is clean and in good condition and fitted securely, not inside M.F.Z. (if combination system); moveable parts with no contact to other components (Power: Off)";
            RejectBin = "Reject Bin: Clean and in good condition and fitted securely. Locks / interlocks (if fitted) are effective; move key freely; lock can be closed/opened properly (Power: Off)";
            // Sensors and Reflectors end with the same phrase; each is still its own property and
            // must be edited separately.
            Sensors = "Sensors: Clean and in good condition, fitted securely and check reflectors (Power: Off)";
            Reflectors = "Reflectors: Clean and in good condition, fitted securely and check reflectors (Power: Off)";
            SignalingDevice = "Signaling Device: Alarms and beacons - clean and in good condition, fitted securely and if mounted on cabinets sealed correctly (Power: Off)";
            ToothBelt = "Tooth Belt: Correct tension (Power: Off)";
            Motor = "Motor: Free of damage and corrosion (Power: Off)";
            SproctetsPulleys = "Sprockets & Pulleys: Free of damage and signs of wear (Power: Off)";
            Bearings = "Bearings: Clean and in good condition (Power: Off)";
            Rollers = "Rollers: Clean and in good condition, no indications of excessive wear, no excessive vibrations (Power: Off)";
            ConveyorBelts = "Conveyor Belts: Clean in good condition, belts running straight, no contact to other components, no obvious signs of wear and tear (Power: Off)";
            GlidingPlate = "Gliding Plate: Clean, in good condition and aligned correctly (Power: Off)";
            TransferPlates = "Transfer Plates: Clean, in good condition and aligned correctly (Power: Off)";
            GuideRails = "Guide Rails: Clean, in good condition and aligned correctly, no contact to any components, such as belts (Power: Off)";
            Encoder = "Encoder: Mounted securely, rotating correctly, coupling sound, free of damage (Power: Off)";
            SafetyGuards = "Safety Guards: Clean and in good condition and aligned correctly, not in M.F.Z. (Power: Off)";
            MoveableGuards = "Moveable Guards: Function correctly and not in M.F.Z. (Power: ON)";
            GuardingMounting = "Guarding Mounting Hardware: Mounting hardware is installed and secure (Power: Off)";
            Interlocks = "Interlocks: Effective and in good condition (Power: ON)";
            GasStruts = "Gas struts: Mounted securely, move freely, gassed correctly to ensure smooth operation (Power: Off)";
            // The second multi-line item: the break again comes from Environment.NewLine, and the
            // escaped quotes put literal double quotes around Cabinet temperature in the resulting
            // text.
            ElectricalCabinet = "Electrical Cabinet: Clean and in good condition and fitted securely, no water inside," + Environment.NewLine +
                            "check door seals are in good condition to reduce risk of possible water ingress. Check locks - move free. Check \"Cabinet temperature\" (Power: OFF)";
            TerminalHMi = "Terminal / HMI: In good condition, no cracks, good readability, touch functionality is working, touch calibrated (Power: ON)";
            ElectricalComponents = "Electrical components: All electrical components inside the control cabinet are fitted properly, free of visual damage (Power: OFF)";
            Earthing = "Earthing / Grounding: Each frame is properly grounded, grounding connections are fixed and in good condition (Power: OFF)";
            // The escaped quotes make top hazard notification appear in double quotes when shown.
            Labels = "Labels: Readable and not damaged, guidance for correct labeling provided in \"top hazard notification\" (Power: OFF)";
            Cables = "Cables: Clean and in good condition. Connections properly fitted (Power: OFF)";
            AirConditioner = "Air Conditioner / Heater: Air condition filters / dryer / heater clean and free from damage, functioning correctly (Power: OFF)";
            EmergencyStop = "Emergency Stop: Properly fitted, in good condition, after pressing belts stop and air pressure is dumped (Power: ON)";
            ControlsOnOff = "Controls: On/off-switch, key-switch, Reset-button, clean and in good condition (Power: ON)";
            // SoftwareVersion and the backup items below carry no Power note, unlike the physical
            // inspection items above.
            SoftwareVersion = "Software Version: Firmware version does not create issues with customer application.If critical errors are known recommend an update";
            BackupSystemFlahcard = "Backup (System Flashcard): Backup created and stored on system";
            XRBackup = "XR Backup taken (if applicable)";
            BackupAdditionalFlashcard = "Backup (Additional Flashcard): Backup created and stored on additional customer flash card (if available)";
            BackupMTDabatase = "Backup (MT Database): Backup created and uploaded via SusiX to MT database";
            SafetyInspection = "Safety Inspection: Successfully completed according to global guidance (see top hazard definitions). No safety relevant issues identified";
            // Labels for the service recommendation part of the checklist, from spare part
            // availability through SystemReplacement.
            AllSparePartsAvailable = "All spare parts still available";
            RecommendedMaintenanceInterval = "Recommended Maintenance Interval";
            RecommendedPerformanceInterval = "Recommended Performance Verification Interval";
            CareContract = "Care Contract";
            SparePartKits = "Spare Part Kits";
            UserTraining = "User Training";
            SystemUpgrade = "System Upgrade";
            TestSamples = "Test Samples";
            SpareWearParts = "Spare and/ or Wear Parts";
            SystemReplacement = "System Replacement";
            // Section headings. Most carry a code in parentheses that is part of the text itself,
            // so it is shown with the heading rather than kept apart; SystemIdentificationHeader,
            // EquipmentSafetyHeader, ServiceRecommendationHeader and RecommendationsHeader have
            // none.
            SystemIdentificationHeader = "System Identification";
            SupportFrameHeader = "Support Frame (SI210010)";
            WeighingComponentsHeader = "Weighing Components (SI210011)";
            PneumaticsHeader = "Pneumatics (SI210012)";
            SortingDeviceHeader = "Sorting Device & Product Collection (SI210013)";
            SensorsAlarmsHeader = "Sensors, Alarms & Beacons (SI210014)";
            ProductHandlingHeader = "Product Transport and Handling (SI210015)";
            CoversGuardsHeader = "Covers & Guards (SI210016)";
            ElectricalSystemHeader = "Electrical System (SI210017)";
            SafetyCircuitHeader = "Safety Circuit & Controls (SI210018)";
            SoftwareHeader = "Software (SI210019)";
            EquipmentSafetyHeader = "Equipment Safety";
            ServiceRecommendationHeader = "Service Recommendation";
            RecommendationsHeader = "Recommendations";
            // Required and TooMuchCharacters hold message text rather than checklist labels.
            Required = "Value Required";
            // A composite format string with one placeholder: string.Format(TooMuchCharacters, 50)
            // yields "Maximum number of characters is 50"; shown without formatting, the braces
            // and 0 appear literally.
            TooMuchCharacters = "Maximum number of characters is {0}";
            PreventativeMaintenance = "Preventative Maintenance";
            PhaseOutYear = "Phase-Out Year - Phase Out List available in Service Documents Library";
            // Short option words follow; the care levels here sit beside NA, whose text is "N/A".
            BasicCare = "Basic Care";
            StandardCare = "Standard Care";
            ComprehensiveCare = "Comprehensive Care";
            NA = "N/A";
            // Annual, SemiAnnual and Quarterly here and Annually, BiAnnually and Monthly further
            // down are two separate sets of interval words, each word its own property.
            SemiAnnual = "Semi-Annual";
            Annual = "Annual";
            Quarterly = "Quarterly";
            // Basic, Uptime, Electrical, Complete and Customized are plain single-word labels.
            Basic = "Basic";
            Uptime = "Uptime";
            Electrical = "Electrical";
            Complete = "Complete";
            Customized = "Customized";
            // TrainInitial's text is "Train Initial"; it and the three words after it are plain
            // labels.
            TrainInitial = "Train Initial";
            Maintenance = "Maintenance";
            Operation = "Operation";
            Quality = "Quality";
            // Yes and No are plain text, not booleans; code that compares against them compares
            // strings.
            Yes = "Yes";
            No = "No";
            Annually = "Annually";
            BiAnnually = "Bi-Annually";
            Monthly = "Monthly";
            Pass = "Pass";
            Fail = "Fail";
            // The property is named Adjusted but its text is "Pass with Adjustments", so the label
            // shown is longer than the name suggests.
            Adjusted = "Pass with Adjustments";
            // The two transition items are assigned last, yet they read like the other Power OFF
            // checklist items; their place in Init has no effect on their values.
            InfeedTransition = "Infeed Transition: Transition between the infeed and weighing conveyor is level and vertically aligned. (Power: OFF)";
            OutfeedTransition = "Outfeed Transition: Transition between the weighing conveyor and outfeed belt is level and vertically aligned. (Power: OFF)";
        }

        /// <summary>
        /// Every property below has this shape: neither accessor names a key, so how a property is
        /// tied to its stored text is settled inside the base class. The getter returns whatever
        /// Get yields, which Init filled through Set.
        /// </summary>
        public string Title { get => Get(); set => Set(value); }
        public string Required { get => Get(); set => Set(value); }
        /// <summary>
        /// Holds the format string assigned in Init; callers supply the character limit as argument
        /// 0 when formatting it.
        /// </summary>
        public string TooMuchCharacters { get => Get(); set => Set(value); }
        public string ReasonForVisit { get => Get(); set => Set(value); }
        public string LoadcellSN { get => Get(); set => Set(value); }
        public string XRTC { get => Get(); set => Set(value); }
        public string FirmwareLoadcell { get => Get(); set => Set(value); }
        public string FirmwareCW { get => Get(); set => Set(value); }
        public string VisitRefNo { get => Get(); set => Set(value); }
        public string SupportFrame { get => Get(); set => Set(value); }
        public string FixedFeet { get => Get(); set => Set(value); }
        public string Casters { get => Get(); set => Set(value); }
        public string Comments { get => Get(); set => Set(value); }
        /// <summary>
        /// Loadcell and LoadCellPowerOn are declared far apart but are a pair: the label and the
        /// powered-on check.
        /// </summary>
        public string Loadcell { get => Get(); set => Set(value); }
        public string WeighingConveyorCables { get => Get(); set => Set(value); }
        public string AirSupplySystem { get => Get(); set => Set(value); }
        public string MaintenanceUnit { get => Get(); set => Set(value); }
        public string HosesConnectors { get => Get(); set => Set(value); }
        public string PressureMonitoring { get => Get(); set => Set(value); }
        public string RejectDevice { get => Get(); set => Set(value); }
        public string RejectBin { get => Get(); set => Set(value); }
        public string Sensors { get => Get(); set => Set(value); }
        public string Reflectors { get => Get(); set => Set(value); }
        public string SignalingDevice { get => Get(); set => Set(value); }
        public string ToothBelt { get => Get(); set => Set(value); }
        public string Motor { get => Get(); set => Set(value); }
        /// <summary>
        /// The misspelled name is the property's real identifier and must be used exactly as
        /// written by any code that reads it.
        /// </summary>
        public string SproctetsPulleys { get => Get(); set => Set(value); }
        public string Bearings { get => Get(); set => Set(value); }
        public string Rollers { get => Get(); set => Set(value); }
        public string ConveyorBelts { get => Get(); set => Set(value); }
        public string GlidingPlate { get => Get(); set => Set(value); }
        public string TransferPlates { get => Get(); set => Set(value); }
        public string GuideRails { get => Get(); set => Set(value); }
        public string Encoder { get => Get(); set => Set(value); }
        public string SafetyGuards { get => Get(); set => Set(value); }
        public string MoveableGuards { get => Get(); set => Set(value); }
        public string GuardingMounting { get => Get(); set => Set(value); }
        public string Interlocks { get => Get(); set => Set(value); }
        public string GasStruts { get => Get(); set => Set(value); }
        public string ElectricalCabinet { get => Get(); set => Set(value); }
        public string TerminalHMi { get => Get(); set => Set(value); }
        public string ElectricalComponents { get => Get(); set => Set(value); }
        public string Earthing { get => Get(); set => Set(value); }
        public string Labels { get => Get(); set => Set(value); }
        public string Cables { get => Get(); set => Set(value); }
        public string AirConditioner { get => Get(); set => Set(value); }
        public string EmergencyStop { get => Get(); set => Set(value); }
        public string ControlsOnOff { get => Get(); set => Set(value); }
        public string SoftwareVersion { get => Get(); set => Set(value); }
        /// <summary>
        /// Like SproctetsPulleys, this name and BackupMTDabatase below are the identifiers as
        /// written; the English text they return is spelled normally.
        /// </summary>
        public string BackupSystemFlahcard { get => Get(); set => Set(value); }
        public string XRBackup { get => Get(); set => Set(value); }
        public string BackupAdditionalFlashcard { get => Get(); set => Set(value); }
        public string BackupMTDabatase { get => Get(); set => Set(value); }
        public string SafetyInspection { get => Get(); set => Set(value); }
        public string AllSparePartsAvailable { get => Get(); set => Set(value); }
        public string RecommendedMaintenanceInterval { get => Get(); set => Set(value); }
        public string RecommendedPerformanceInterval { get => Get(); set => Set(value); }
        public string CareContract { get => Get(); set => Set(value); }
        public string SparePartKits { get => Get(); set => Set(value); }
        public string UserTraining { get => Get(); set => Set(value); }
        public string SystemUpgrade { get => Get(); set => Set(value); }
        public string TestSamples { get => Get(); set => Set(value); }
        public string SpareWearParts { get => Get(); set => Set(value); }
        public string SystemReplacement { get => Get(); set => Set(value); }
        /// <summary>
        /// Heading properties follow in the same order as their assignments in Init.
        /// </summary>
        public string SystemIdentificationHeader { get => Get(); set => Set(value); }
        public string SupportFrameHeader { get => Get(); set => Set(value); }
        public string WeighingComponentsHeader { get => Get(); set => Set(value); }
        public string PneumaticsHeader { get => Get(); set => Set(value); }
        public string SortingDeviceHeader { get => Get(); set => Set(value); }
        public string SensorsAlarmsHeader { get => Get(); set => Set(value); }
        public string ProductHandlingHeader { get => Get(); set => Set(value); }
        public string CoversGuardsHeader { get => Get(); set => Set(value); }
        public string ElectricalSystemHeader { get => Get(); set => Set(value); }
        public string SafetyCircuitHeader { get => Get(); set => Set(value); }
        public string SoftwareHeader { get => Get(); set => Set(value); }
        public string EquipmentSafetyHeader { get => Get(); set => Set(value); }
        public string ServiceRecommendationHeader { get => Get(); set => Set(value); }
        public string RecommendationsHeader { get => Get(); set => Set(value); }
        public string LoadCellPowerOn { get => Get(); set => Set(value); }
        /// <summary>
        /// Same text as Title, but a separate entry with its own Get and Set.
        /// </summary>
        public string PreventativeMaintenance { get => Get(); set => Set(value); }
        public string PhaseOutYear { get => Get(); set => Set(value); }
        /// <summary>
        /// The transition properties are declared last among the checklist items, matching their
        /// place at the end of Init.
        /// </summary>
        public string InfeedTransition { get => Get(); set => Set(value); }
        public string OutfeedTransition { get => Get(); set => Set(value); }

        /// <summary>
        /// Option word properties, each a separate entry although several share a theme, such as
        /// care levels, intervals and pass or fail results.
        /// </summary>
        public string BasicCare { get => Get(); set => Set(value); }
        public string StandardCare { get => Get(); set => Set(value); }
        public string ComprehensiveCare { get => Get(); set => Set(value); }
        /// <summary>
        /// NA's text is "N/A" with a slash, which the property name does not show.
        /// </summary>
        public string NA { get => Get(); set => Set(value); }
        public string Annual { get => Get(); set => Set(value); }
        public string SemiAnnual { get => Get(); set => Set(value); }
        public string Quarterly { get => Get(); set => Set(value); }
        public string Basic { get => Get(); set => Set(value); }
        public string Uptime { get => Get(); set => Set(value); }
        public string Electrical { get => Get(); set => Set(value); }
        public string Complete { get => Get(); set => Set(value); }
        public string Customized { get => Get(); set => Set(value); }
        public string TrainInitial { get => Get(); set => Set(value); }
        public string Maintenance { get => Get(); set => Set(value); }
        public string Operation { get => Get(); set => Set(value); }
        public string Quality { get => Get(); set => Set(value); }
        public string Yes { get => Get(); set => Set(value); }
        public string No { get => Get(); set => Set(value); }
        /// <summary>
        /// Annually, BiAnnually and Monthly are a different set from Annual, SemiAnnual and
        /// Quarterly above; each is set on its own in Init.
        /// </summary>
        public string Annually { get => Get(); set => Set(value); }
        public string BiAnnually { get => Get(); set => Set(value); }
        public string Monthly { get => Get(); set => Set(value); }
        public string Pass { get => Get(); set => Set(value); }
        public string Fail { get => Get(); set => Set(value); }
        /// <summary>
        /// The last property; its text, set in Init, is "Pass with Adjustments".
        /// </summary>
        public string Adjusted { get => Get(); set => Set(value); }
    }
}
