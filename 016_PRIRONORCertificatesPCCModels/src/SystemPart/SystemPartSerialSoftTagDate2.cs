/*
 * Describes a system part by part number, serial number, software version and tag, plus optional
 * last-calibrated and calibration-due dates. It has no Model field.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartSerialSoftTagDate2 : SystemPartInfoBase
    {
        public SystemPartSerialSoftTagDate2()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// Both dates are nullable and independent of each other.
        /// </summary>
        public DateTime? LastCalibrated { get; set; }

        public DateTime? CalibrationDue { get; set; }

    }
}
