/*
 * Holds condition ratings for the parts of a dimensioning system, grouped by CollectData into
 * auxiliary outputs, dimensioner, indicator, handheld barcode reader, inbound and outbound
 * conveyors, measuring surface and support structure, plus the date the check was last performed.
 * Instances come only from InitializeSystemCondition, which builds an empty object and then runs
 * ApplySpecification to copy every value from a SystemConditionSpecificationData.
 * ApplySpecification can also be called later on an existing object, replacing all its values with
 * the specification's, nulls included. A null specification leaves every value as it was.
 */
namespace NorreRo.Dimensioning.Model
{
    using System;

    using NorreRo.Core.Reporting;
    using NorreRo.Dimensioning.Model.Specification;
    using PRIRONOR.Certificates.Common.DataModels;

    /// <summary>
    /// Every property is nullable, so null marks an item with no value yet and is distinct from any
    /// enum member, including the NA options.
    /// </summary>
    public class SystemCondition
    {
        #region Constructors and Destructors
        
        /// <summary>
        /// Private so outside code must go through InitializeSystemCondition, which always runs
        /// ApplySpecification on the new object; on its own this construction leaves all thirty
        /// properties null.
        /// </summary>
        private SystemCondition()
        {
        }

        #endregion Constructors and Destructors
    
        #region Public Properties

        /// <summary>
        /// Ratings use GoodAcceptablePoorNaOption unless noted; the CollectData arguments give
        /// group, category and item, each as an identifier followed by display text.
        /// </summary>
        [CollectData("SystemCondition", "System Condition", "AuxiliaryOutputs", "Auxiliary Outputs", "EmergencyStops", "Emergency Stops")]
        public GoodAcceptablePoorNaOption? AuxiliaryOutputsEmergencyStop { get; set; }
        
        [CollectData("SystemCondition", "System Condition", "AuxiliaryOutputs", "Auxiliary Outputs", "TraficLights", "Traffic Lingths")]
        public GoodAcceptablePoorNaOption? AuxiliaryOutputsTrafficLights { get; set; }

        [CollectData("SystemCondition", "System Condition", "AuxiliaryOutputs", "Auxiliary Outputs", "UninterruptedPowerSupport", "Uninterrupted Pwr. Sup.")]
        public GoodAcceptablePoorNaOption? AuxiliaryOutputsTrafficUninterruptedPowerSupport { get; set; }

        [CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "Alignment", "Alignment")]
        public GoodAcceptablePoorNaOption? DimensionerAlignment { get; set; }

        [CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "Encoder", "Encoder")]
        public GoodAcceptablePoorNaOption? DimensionerEncoder { get; set; }

        [CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "Cables", "Cables")]
        public GoodAcceptablePoorNaOption? DimensionerCables { get; set; }

        /// <summary>
        /// The indicator's items form their own DimensionerIndicator category, separate from the
        /// Dimensioner category used by alignment, encoder, cables and window glass, although the
        /// Cables item identifier appears in both.
        /// </summary>
        [CollectData("SystemCondition", "System Condition", "DimensionerIndicator", "Dimensioner Indicator", "Cables", "Cables")]
        public GoodAcceptablePoorNaOption? DimensionerIndicatorCables { get; set; }

        [CollectData("SystemCondition", "System Condition", "DimensionerIndicator", "Dimensioner Indicator", "Keypad", "Keypad")]
        public GoodAcceptablePoorNaOption? DimensionerIndicatorKeypad { get; set; }
        
        [CollectData("SystemCondition", "System Condition", "DimensionerIndicator", "Dimensioner Indicator", "ScreenDisplay", "Screen / Display")]
        public GoodAcceptablePoorNaOption? DimensionerIndicatorScreen { get; set; }

        [CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "WindowGlass", "Window Glass")]
        public GoodAcceptablePoorNaOption? DimensionerWindowGlass { get; set; }

        [CollectData("SystemCondition", "System Condition", "HandheldBarcodeReader", "Handheld Barcode Reader", "Cables", "Cables")]
        public GoodAcceptablePoorNaOption? HandheldBarcodeReaderCables { get; set; }

        [CollectData("SystemCondition", "System Condition", "HandheldBarcodeReader", "Handheld Barcode Reader", "Device", "Device")]
        public GoodAcceptablePoorNaOption? HandheldBarcodeReaderDevice { get; set; }

        /// <summary>
        /// Inbound and outbound conveyors carry the same four items, photo eyes, belt, levelness
        /// and rollers, told apart only by their category identifier.
        /// </summary>
        [CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "PhotoEyes", "Photo Eyes")]
        public GoodAcceptablePoorNaOption? InboundConveyorPhotoEyes { get; set; }

        [CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "Belt", "Belt")]
        public GoodAcceptablePoorNaOption? InboundConveyorBelt { get; set; }

        /// <summary>
        /// Levelness items, here and for the measuring surface and outbound conveyor, use
        /// GoodNeedsAdjustmentNaOption instead of the good/acceptable/poor scale.
        /// </summary>
        [CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "Levelness", "Levelness")]
        public GoodNeedsAdjustmentNaOption? InboundConveyorLevelness { get; set; }

        [CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "Rollers", "Rollers")]
        public GoodAcceptablePoorNaOption? InboundConveyorRollers { get; set; }

        /// <summary>
        /// The only property without a CollectData attribute; it is copied from the specification
        /// like the ratings, so a null date in the specification overwrites any earlier value.
        /// </summary>
        public DateTime? LastPerformedDate { get; set; }

        [CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "PhotoEyes", "Photo Eyes")]
        public GoodAcceptablePoorNaOption? MeasuringSurfacePhotoEyes { get; set; }

        [CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "ConveyorBelt", "Conveyor Belt")]
        public GoodAcceptablePoorNaOption? MeasuringSurfaceConveyorBelt { get; set; }

        [CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "DimZoneOutline", "DIM Zone Outline")]
        public GoodAcceptablePoorNaOption? MeasuringSurfaceDimZoneOutline { get; set; }

        [CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Levelness", "Levelness")]
        public GoodNeedsAdjustmentNaOption? MeasuringSurfaceLevelness { get; set; }

        [CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Rollers", "Rollers")]
        public GoodAcceptablePoorNaOption? MeasuringSurfaceRollers { get; set; }

        [CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Table", "Table")]
        public GoodAcceptablePoorNaOption? MeasuringSurfaceTable { get; set; }
        
        /// <summary>
        /// Vibration is the one item rated on GoodModerateVigorousNaOption.
        /// </summary>
        [CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Vibration", "Vibration")]
        public GoodModerateVigorousNaOption? MeasuringSurfaceVibration { get; set; }

        [CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "PhotoEyes", "Photo Eyes")]
        public GoodAcceptablePoorNaOption? OutboundConveyorPhotoEyes { get; set; }

        [CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "Belt", "Belt")]
        public GoodAcceptablePoorNaOption? OutboundConveyorBelt { get; set; }

        [CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "Levelness", "Levelness")]
        public GoodNeedsAdjustmentNaOption? OutboundConveyorLevelness { get; set; }

        [CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "Rollers", "Rollers")]
        public GoodAcceptablePoorNaOption? OutboundConveyorRollers { get; set; }
        
        [CollectData("SystemCondition", "System Condition", "SupportStructure", "SupportStructure", "Foundation", "Foundation")]
        public GoodAcceptablePoorNaOption? SupportStructureFoundation { get; set; }

        [CollectData("SystemCondition", "System Condition", "SupportStructure", "SupportStructure", "SupportStand", "Support Stand")]
        public GoodAcceptablePoorNaOption? SupportStructureSupportStand { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Builds the object through the private constructor and applies the specification at once;
        /// with a null specification the guard in ApplySpecification returns immediately and every
        /// property of the result stays null.
        /// </summary>
        public static SystemCondition InitializeSystemCondition(SystemConditionSpecificationData specification)
        {
            var d = new SystemCondition();
            d.ApplySpecification(specification);
            return d;
        }

        /// <summary>
        /// Overwrites this object's values with the specification's, one property at a time;
        /// nothing is merged, so a null in the specification clears a value already set here.
        /// </summary>
        public void ApplySpecification(SystemConditionSpecificationData specification)
        {
            // A missing specification is treated as nothing to apply rather than as an error,
            // leaving current values untouched.
            if (specification == null)
            {
                return;
            }

            // Each assignment copies the same-named property, and the list covers every property
            // of the class; a property added to the class must also be added here or it keeps its
            // previous value after ApplySpecification.
            this.AuxiliaryOutputsEmergencyStop = specification.AuxiliaryOutputsEmergencyStop;
            this.AuxiliaryOutputsTrafficLights = specification.AuxiliaryOutputsTrafficLights;
            this.AuxiliaryOutputsTrafficUninterruptedPowerSupport = specification.AuxiliaryOutputsTrafficUninterruptedPowerSupport;
            this.DimensionerAlignment = specification.DimensionerAlignment;
            this.DimensionerEncoder = specification.DimensionerEncoder;
            this.DimensionerCables = specification.DimensionerCables;
            this.DimensionerIndicatorCables = specification.DimensionerIndicatorCables;
            this.DimensionerIndicatorKeypad = specification.DimensionerIndicatorKeypad;
            this.DimensionerIndicatorScreen = specification.DimensionerIndicatorScreen;
            this.DimensionerWindowGlass = specification.DimensionerWindowGlass;
            this.HandheldBarcodeReaderCables = specification.HandheldBarcodeReaderCables;
            this.HandheldBarcodeReaderDevice = specification.HandheldBarcodeReaderDevice;
            this.InboundConveyorPhotoEyes = specification.InboundConveyorPhotoEyes;
            this.InboundConveyorBelt = specification.InboundConveyorBelt;
            this.InboundConveyorLevelness = specification.InboundConveyorLevelness;
            this.InboundConveyorRollers = specification.InboundConveyorRollers;
            this.OutboundConveyorPhotoEyes = specification.OutboundConveyorPhotoEyes;
            this.OutboundConveyorBelt = specification.OutboundConveyorBelt;
            this.OutboundConveyorLevelness = specification.OutboundConveyorLevelness;
            this.OutboundConveyorRollers = specification.OutboundConveyorRollers;
            // LastPerformedDate sits among the ratings in this list but is a DateTime?, copied the
            // same way.
            this.LastPerformedDate = specification.LastPerformedDate;
            this.MeasuringSurfacePhotoEyes = specification.MeasuringSurfacePhotoEyes;
            this.MeasuringSurfaceConveyorBelt = specification.MeasuringSurfaceConveyorBelt;
            this.MeasuringSurfaceDimZoneOutline = specification.MeasuringSurfaceDimZoneOutline;
            this.MeasuringSurfaceLevelness = specification.MeasuringSurfaceLevelness;
            this.MeasuringSurfaceRollers = specification.MeasuringSurfaceRollers;
            this.MeasuringSurfaceTable = specification.MeasuringSurfaceTable;
            this.MeasuringSurfaceVibration = specification.MeasuringSurfaceVibration;
            this.SupportStructureFoundation = specification.SupportStructureFoundation;
            this.SupportStructureSupportStand = specification.SupportStructureSupportStand;
        }

        #endregion Public Methods
    }
}
