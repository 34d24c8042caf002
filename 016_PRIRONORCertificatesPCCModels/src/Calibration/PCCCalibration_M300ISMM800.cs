/*
 * Holds an M300ISMM800 calibration for a certificate as a single list of output measurements.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCCalibration_M300ISMM800 : PCCCalibration
    {
        public PCCCalibration_M300ISMM800()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Each measurement is written as an Output element. The array stays null until it is
        /// assigned.
        /// </summary>
        [XmlArrayItem("Output")]
        public M300ISMM800Measurement[] Outputs { get; set; }
    }
}
