/*
 * Holds an ozone calibration for a certificate: named sensor values with in-range results, three
 * colorimeter readings with their average, and the transmitter reading they are compared with.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCCalibration_Ozone : PCCCalibration
    {
        public PCCCalibration_Ozone()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlArrayItem("SensorDataEntry")]
        public OzoneSensorDataEntry[] SensorData { get; set; }

        public DecimalNumberDisplay ColorimeterReading1 { get; set; }

        public DecimalNumberDisplay ColorimeterReading2 { get; set; }

        public DecimalNumberDisplay ColorimeterReading3 { get; set; }

        /// <summary>
        /// The average is stored, not derived here. For readings 0.20, 0.22 and 0.24 it shows 0.22
        /// only if the producer set it that way.
        /// </summary>
        public DecimalNumberDisplay ColorimeterReadingAvg { get; set; }

        public DecimalNumberDisplay TransmitterReading { get; set; }

    }
}
