/*
 * Holds a TOC calibration for a certificate: lamp hours remaining, a list of TOC comparison rows
 * and a list of slope and offset factor pairs. Both lists use types from the TocCalibration
 * namespace.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Models.TocCalibration;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCCalibration_TOC : PCCCalibration
    {
        public PCCCalibration_TOC()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public DecimalNumberDisplay LampHoursRemaining { get; set; }

        /// <summary>
        /// These are Lists rather than the arrays used by the other calibrations. The items are
        /// written as TocDataEntry and TocDataFactor elements, and each list stays null until it is
        /// assigned.
        /// </summary>
        [XmlArrayItem("TocDataEntry")]
        public List<TocCalibrationDataEntry> CalibrationData { get; set; }

        [XmlArrayItem("TocDataFactor")]
        public List<TocCalibrationFactor> Factors { get; set; }
    }
}
