/*
 * Describes a system part by model, part number, serial number, software version and tag, plus
 * optional last-calibrated and calibration-due dates.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartSoftTagDate2 : SystemPartInfoBase
    {
        public SystemPartSoftTagDate2()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// Both dates are nullable and independent. Nothing here checks that the due date follows
        /// the last calibration.
        /// </summary>
        public DateTime? LastCalibrated { get; set; }

        public DateTime? CalibrationDue { get; set; }
    }
}
