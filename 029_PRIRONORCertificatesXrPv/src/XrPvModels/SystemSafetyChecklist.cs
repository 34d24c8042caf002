/*
 * Safety test results for one certificate, with one nullable PassFailOptions per check, where null
 * is unanswered and Na is not applicable. The certificate constructor creates it empty.
 */
using System;
using PRIRONOR.Certificates.XrPv.XrPvEnums;

namespace PRIRONOR.Certificates.XrPv.XrPvModels
{
    [Serializable]
    public class SystemSafetyChecklist
    {
        public PassFailOptions? AcPowerInputTest { get; set; }
        public PassFailOptions? DcPowerInputTest { get; set; }
        public PassFailOptions? SafetyInterlockTest { get; set; }
        public PassFailOptions? PCPODTest { get; set; }
        public PassFailOptions? EmergencyStop { get; set; }
        public PassFailOptions? WarningLabelsPresent { get; set; }
        public PassFailOptions? LampStackTest { get; set; }
        public PassFailOptions? ApertureInterlock { get; set; }
        public PassFailOptions? BeamAlignment { get; set; }
        public PassFailOptions? XRaySetAFeedback { get; set; }
        public PassFailOptions? XRaySetBFeedback { get; set; }
    }
}
