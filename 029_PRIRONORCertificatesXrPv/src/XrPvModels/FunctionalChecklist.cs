/*
 * Functional test results for one certificate, with one nullable pass, fail or n/a answer per
 * check. The certificate constructor creates it empty, and it is serialized with the certificate.
 */
using System;
using PRIRONOR.Certificates.XrPv.XrPvEnums;

namespace PRIRONOR.Certificates.XrPv.XrPvModels
{
    [Serializable]
    public class FunctionalChecklist
    {
        public string TestString { get; set; }
        /// <summary>
        /// Null means no answer has been picked yet, which differs from Na. The same holds for
        /// every check below.
        /// </summary>
        public PassFailOptions? BeltTrackingTest { get; set; }
        public PassFailOptions? ConveyorSpeedAdjustments { get; set; }
        public PassFailOptions? ThroughputSpeed { get; set; }
        public PassFailOptions? ProductSpacing { get; set; }
        public PassFailOptions? Reject1Operation { get; set; }
        public PassFailOptions? Reject2Operation { get; set; }
        public PassFailOptions? Reject3Operation { get; set; }
        public PassFailOptions? Reject4Operation { get; set; }
        public PassFailOptions? BinFullSensor { get; set; }
        public PassFailOptions? PackSensor { get; set; }
        public PassFailOptions? LowAirPressureSensor { get; set; }
        public PassFailOptions? Encoder { get; set; }
        public PassFailOptions? SoftwareConnectivity { get; set; }
    }
}
