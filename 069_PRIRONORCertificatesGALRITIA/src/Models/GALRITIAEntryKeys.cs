/*
 * Fixed key lists for the checklist and the recommendations: 13 sensor keys, 3 transmitter keys
 * and 7 service recommendation keys.
 */
using System;

namespace PRIRONOR.Certificates.GALRITIA.Models
{
    [Serializable]
    public static class GALRITIAEntryKeys
    {
        /// <summary>
        /// Readonly fixes only which array each field refers to. Individual elements can still be
        /// reassigned, which would change the keys for every user.
        /// </summary>
        public static readonly string[] SensorConditionKeys =
        {
            "NeedleValve",
            "StainlessSteelTubing",
            "InternalPlumbing",
            "AntiRotationBracket",
            "PressureFlowTubing",
            "PressureFlowSensor",
            "PressureFlowCable",
            "UVPowerSupply",
            "UVChamberEndCaps",
            "UVChamberBrackets",
            "PEEKFittings",
            "UVLampHours",
            "QuartzCoil"
        };

        public static readonly string[] TransmitterConditionKeys =
        {
            "DiagnosticsFaultHistory",
            "DiagnosticsErrorHistory",
            "SoftwareVersion"
        };

        public static readonly string[] ServiceRecommendationKeys =
        {
            "RepairService",
            "BasicPreventativeMaintenance",
            "FullPreventativeMaintenance",
            "SystemSuitabilityTest",
            "SoftwareUpgrade",
            "OperatorTraining",
            "TOCSensorReplacement"
        };
    }
}
