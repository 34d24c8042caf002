/*
 * Base record for the sensor under test, carrying identity strings and two nullable calibration
 * dates shared by seven model-specific subclasses. The XmlInclude list registers those subclasses
 * with XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest
{
    /// <summary>
    /// Subclasses left off this list fail to serialize through a member typed as
    /// SystemPartInfoSensorUnderTest.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SystemPartInfoSensorUnderTest5000TOCe))]
    [XmlInclude(typeof(SystemPartInfoSensorUnderTest4000TOCe))]
    [XmlInclude(typeof(SystemPartInfoSensorUnderTest450TOC))]
    [XmlInclude(typeof(SystemPartInfoSensorUnderTest5000TOC))]
    [XmlInclude(typeof(SystemPartInfoSensorUnderTest4000TOC))]
    [XmlInclude(typeof(SystemPartInfoSensorUnderTest5000TOCi))]
    [XmlInclude(typeof(SystemPartInfoSensorUnderTest6000TOCi))]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartInfoSensorUnderTest : SystemPartInfoBase
    {
        public string PartNumber { get; set; }
        public string SerialNumber { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// Nullable, so an unknown date stays null rather than defaulting to DateTime.MinValue.
        /// </summary>
        public DateTime? LastCalibrated { get; set; }
        public DateTime? CalibrationDue { get; set; }
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }
    }
}
