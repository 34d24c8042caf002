/*
 * Sensor-under-test record that extends the inherited identity and calibration-date fields with
 * one SoftwareVersion string, which stays null until set, and is registered via XmlInclude on its
 * base.
 */
using System;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartInfoSensorUnderTest5000TOC : SystemPartInfoSensorUnderTest
    {
        public string SoftwareVersion { get; set; }
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }
    }
}
