/*
 * Transmitter-under-test record that adds nullable last-calibrated and calibration-due dates. On
 * the transmitter side these dates live only in the subclasses, unlike the sensor base, which
 * holds them itself.
 */
using System;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartInfoTransmitterUnderTest5000TOC : SystemPartInfoTransmitterUnderTest
    {
        public DateTime? LastCalibrated { get; set; }
        public DateTime? CalibrationDue { get; set; }

        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }
    }
}
