/*
 * Sensor-under-test record that stores six separate version strings instead of a single
 * SoftwareVersion, alongside the inherited identity and calibration-date fields; each one starts
 * null.
 */
using System;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartInfoSensorUnderTest450TOC : SystemPartInfoSensorUnderTest
    {
        /// <summary>
        /// All six become XML elements named after these properties.
        /// </summary>
        public string ControlFirmwareVersion { get; set; }
        public string CommFirmwareVersion { get; set; }
        public string TOCFirmwareVersion { get; set; }
        public string TOCHardwareVersion { get; set; }
        public string DCSFirmwareVersion { get; set; }
        public string USBFirmwareVersion { get; set; }
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }
    }
}
