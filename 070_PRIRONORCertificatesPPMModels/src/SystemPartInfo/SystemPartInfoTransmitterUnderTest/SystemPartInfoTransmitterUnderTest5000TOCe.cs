/*
 * Has the same members as SystemPartInfoTransmitterUnderTest5000TOC, adding two nullable dates
 * that stay null when unknown. It serializes under its own xsi:type through the base XmlInclude
 * list.
 */
using System;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartInfoTransmitterUnderTest5000TOCe : SystemPartInfoTransmitterUnderTest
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
