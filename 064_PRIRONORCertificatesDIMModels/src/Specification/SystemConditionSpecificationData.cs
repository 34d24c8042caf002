/*
 * Holds the ratings from a system condition report, one per inspected part, grouped by area:
 * auxiliary outputs, dimensioner, handheld barcode reader, inbound, measuring-surface and outbound
 * conveyors, and support structure. Most parts use GoodAcceptablePoorNaOption. The three levelness
 * parts use GoodNeedsAdjustmentNaOption, and measuring-surface vibration uses
 * GoodModerateVigorousNaOption. The static factory turns a SystemCondition, whose ratings may be
 * unset, into this form with no nulls.
 */
using PRIRONOR.Certificates.Common.DataModels;
using System;

namespace PRIRONOR.Certificates.DIM.Models.Specification
{
    [Serializable]
    public class SystemConditionSpecificationData
    {
        public SystemConditionSpecificationData()
        {
        }

        /// <summary>
        /// These properties are non-nullable enums. An instance built by the parameterless
        /// constructor therefore holds each enum's zero value; only the factory puts Na in place of
        /// a missing rating.
        /// </summary>
        public GoodAcceptablePoorNaOption AuxiliaryOutputsEmergencyStop { get; set; }

        public GoodAcceptablePoorNaOption AuxiliaryOutputsTrafficLights { get; set; }

        public GoodAcceptablePoorNaOption AuxiliaryOutputsTrafficUninterruptedPowerSupport { get; set; }

        public GoodAcceptablePoorNaOption DimensionerAlignment { get; set; }

        public GoodAcceptablePoorNaOption DimensionerEncoder { get; set; }

        public GoodAcceptablePoorNaOption DimensionerCables { get; set; }

        public GoodAcceptablePoorNaOption DimensionerIndicatorCables { get; set; }

        public GoodAcceptablePoorNaOption DimensionerIndicatorKeypad { get; set; }

        public GoodAcceptablePoorNaOption DimensionerIndicatorScreen { get; set; }

        public GoodAcceptablePoorNaOption DimensionerWindowGlass { get; set; }

        public GoodAcceptablePoorNaOption HandheldBarcodeReaderCables { get; set; }

        public GoodAcceptablePoorNaOption HandheldBarcodeReaderDevice { get; set; }

        public GoodAcceptablePoorNaOption InboundConveyorBelt { get; set; }

        /// <summary>
        /// Levelness is rated on its own scale, so values from GoodAcceptablePoorNaOption cannot be
        /// assigned here.
        /// </summary>
        public GoodNeedsAdjustmentNaOption InboundConveyorLevelness { get; set; }

        public GoodAcceptablePoorNaOption InboundConveyorPhotoEyes { get; set; }

        public GoodAcceptablePoorNaOption InboundConveyorRollers { get; set; }

        /// <summary>
        /// Non-nullable date. When the report has no date, the factory writes DateTime.MinValue, so
        /// MinValue here marks a report without a recorded date.
        /// </summary>
        public DateTime LastPerformedDate { get; set; }

        public GoodAcceptablePoorNaOption MeasuringSurfaceConveyorBelt { get; set; }

        public GoodAcceptablePoorNaOption MeasuringSurfaceDimZoneOutline { get; set; }

        public GoodNeedsAdjustmentNaOption MeasuringSurfaceLevelness { get; set; }

        public GoodAcceptablePoorNaOption MeasuringSurfacePhotoEyes { get; set; }

        public GoodAcceptablePoorNaOption MeasuringSurfaceRollers { get; set; }

        public GoodAcceptablePoorNaOption MeasuringSurfaceTable { get; set; }

        /// <summary>
        /// Vibration is the only part rated on GoodModerateVigorousNaOption.
        /// </summary>
        public GoodModerateVigorousNaOption MeasuringSurfaceVibration { get; set; }

        public GoodAcceptablePoorNaOption OutboundConveyorBelt { get; set; }

        public GoodNeedsAdjustmentNaOption OutboundConveyorLevelness { get; set; }

        public GoodAcceptablePoorNaOption OutboundConveyorPhotoEyes { get; set; }

        public GoodAcceptablePoorNaOption OutboundConveyorRollers { get; set; }

        public GoodAcceptablePoorNaOption SupportStructureFoundation { get; set; }

        public GoodAcceptablePoorNaOption SupportStructureSupportStand { get; set; }

        /// <summary>
        /// Each target is read from the source property of the same name, so the order of
        /// assignments has no effect. For example, a report with DimensionerEncoder unset and
        /// DimensionerCables rated gives Na for the encoder and keeps the stored rating for the
        /// cables.
        /// </summary>
        public static SystemConditionSpecificationData CreateConditionSpecificationData(SystemCondition test)
        {
            // Every rating that is not set falls back to Na, so the summary never holds a null
            // rating. A null test (no report done) gives no summary, so nothing is preset from it.
            if (test != null) return new SystemConditionSpecificationData
            {
                SupportStructureSupportStand = test.SupportStructureSupportStand ?? GoodAcceptablePoorNaOption.Na,
                SupportStructureFoundation = test.SupportStructureFoundation ?? GoodAcceptablePoorNaOption.Na,
                OutboundConveyorRollers = test.OutboundConveyorRollers ?? GoodAcceptablePoorNaOption.Na,
                OutboundConveyorLevelness = test.OutboundConveyorLevelness ?? GoodNeedsAdjustmentNaOption.Na,
                OutboundConveyorBelt = test.OutboundConveyorBelt ?? GoodAcceptablePoorNaOption.Na,
                OutboundConveyorPhotoEyes = test.OutboundConveyorPhotoEyes ?? GoodAcceptablePoorNaOption.Na,
                MeasuringSurfaceVibration = test.MeasuringSurfaceVibration ?? GoodModerateVigorousNaOption.Na,
                MeasuringSurfaceTable = test.MeasuringSurfaceTable ?? GoodAcceptablePoorNaOption.Na,
                MeasuringSurfaceRollers = test.MeasuringSurfaceRollers ?? GoodAcceptablePoorNaOption.Na,
                MeasuringSurfaceLevelness = test.MeasuringSurfaceLevelness ?? GoodNeedsAdjustmentNaOption.Na,
                MeasuringSurfaceDimZoneOutline = test.MeasuringSurfaceDimZoneOutline ?? GoodAcceptablePoorNaOption.Na,
                MeasuringSurfaceConveyorBelt = test.MeasuringSurfaceConveyorBelt ?? GoodAcceptablePoorNaOption.Na,
                MeasuringSurfacePhotoEyes = test.MeasuringSurfacePhotoEyes ?? GoodAcceptablePoorNaOption.Na,
                LastPerformedDate = test.LastPerformedDate ?? DateTime.MinValue,
                InboundConveyorRollers = test.InboundConveyorRollers ?? GoodAcceptablePoorNaOption.Na,
                InboundConveyorLevelness = test.InboundConveyorLevelness ?? GoodNeedsAdjustmentNaOption.Na,
                InboundConveyorBelt = test.InboundConveyorBelt ?? GoodAcceptablePoorNaOption.Na,
                InboundConveyorPhotoEyes = test.InboundConveyorPhotoEyes ?? GoodAcceptablePoorNaOption.Na,
                HandheldBarcodeReaderDevice = test.HandheldBarcodeReaderDevice ?? GoodAcceptablePoorNaOption.Na,
                HandheldBarcodeReaderCables = test.HandheldBarcodeReaderCables ?? GoodAcceptablePoorNaOption.Na,
                DimensionerWindowGlass = test.DimensionerWindowGlass ?? GoodAcceptablePoorNaOption.Na,
                DimensionerIndicatorScreen = test.DimensionerIndicatorScreen ?? GoodAcceptablePoorNaOption.Na,
                DimensionerIndicatorKeypad = test.DimensionerIndicatorKeypad ?? GoodAcceptablePoorNaOption.Na,
                DimensionerIndicatorCables = test.DimensionerIndicatorCables ?? GoodAcceptablePoorNaOption.Na,
                DimensionerCables = test.DimensionerCables ?? GoodAcceptablePoorNaOption.Na,
                DimensionerEncoder = test.DimensionerEncoder ?? GoodAcceptablePoorNaOption.Na,
                DimensionerAlignment = test.DimensionerAlignment ?? GoodAcceptablePoorNaOption.Na,
                AuxiliaryOutputsTrafficUninterruptedPowerSupport = test.AuxiliaryOutputsTrafficUninterruptedPowerSupport ?? GoodAcceptablePoorNaOption.Na,
                AuxiliaryOutputsTrafficLights = test.AuxiliaryOutputsTrafficLights ?? GoodAcceptablePoorNaOption.Na,
                AuxiliaryOutputsEmergencyStop = test.AuxiliaryOutputsEmergencyStop ?? GoodAcceptablePoorNaOption.Na
            };
            // Unlike the customer, device and system factories, which return an empty instance for
            // null input, this one returns null. Callers therefore need to check the result before
            // reading any rating.
            return null;
        }
    }
}
