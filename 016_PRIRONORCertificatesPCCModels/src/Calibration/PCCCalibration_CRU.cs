/*
 * Holds a CRU calibration for a certificate: a list of constant entries, a list of sensor check
 * rows and free-text comments.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCCalibration_CRU : PCCCalibration
    {
        public PCCCalibration_CRU()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Each array item is written as a ConstantEntry or SensorEntry element. Renaming either
        /// stops older documents from deserializing into these arrays.
        /// </summary>
        [XmlArrayItem("ConstantEntry")]
        public CRUConstantEntry[] ConstantEntries { get; set; }

        [XmlArrayItem("SensorEntry")]
        public CRUSensorEntry[] SensorEntries { get; set; }

        public string Comments { get; set; }
    }
}
