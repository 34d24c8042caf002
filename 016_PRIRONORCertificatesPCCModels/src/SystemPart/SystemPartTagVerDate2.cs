/*
 * Describes a system part by part number, serial number, software version and tag, with optional
 * last-calibrated and calibration-due dates. It also records six separate firmware or hardware
 * version strings for the control, communication, TOC, DCS and USB components.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartTagVerDate2 : SystemPartInfoBase
    {
        public SystemPartTagVerDate2()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public string Tag { get; set; }

        public DateTime? LastCalibrated { get; set; }

        public DateTime? CalibrationDue { get; set; }

        /// <summary>
        /// Each version string is independent, free text and null until set. Nothing links them to
        /// SoftwareVersion.
        /// </summary>
        public string ControlFirmwareVersion { get; set; }

        public string CommFirmwareVersion { get; set; }

        public string TOCFirmwareVersion { get; set; }

        public string TOCHardwareVersion { get; set; }

        public string DCSFirmwareVersion { get; set; }

        public string USBFirmwareVersion { get; set; }
    }
}
