/*
 * Describes a system part by part number, serial number and tag, plus optional last-calibrated and
 * calibration-due dates.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartTagDate2 : SystemPartInfoBase
    {
        public SystemPartTagDate2()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// Null for either date means it is not recorded.
        /// </summary>
        public DateTime? LastCalibrated { get; set; }

        public DateTime? CalibrationDue { get; set; }
    }
}
