/*
 * Describes a sensor part by model, part number and serial number, plus where the sensor sits
 * (SensorLocation).
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartSensor : SystemPartInfoBase
    {
        public SystemPartSensor()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// SensorLocation is free text and is not checked against any list of places.
        /// </summary>
        public string SensorLocation { get; set; }
    }
}
