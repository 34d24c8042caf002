/*
 * Adds a single SoftwareVersion string to the inherited sensor fields. Its members match
 * SystemPartInfoSensorUnderTest4000TOC, but it serializes under its own xsi:type.
 */
using System;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartInfoSensorUnderTest4000TOCe : SystemPartInfoSensorUnderTest
    {
        public string SoftwareVersion { get; set; }
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }
    }
}
