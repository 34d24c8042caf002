/*
 * Base record for the transmitter under test, holding model, part, serial, software version and
 * tag strings. Its two subclasses are registered through XmlInclude so XmlSerializer can handle
 * them through this type.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest
{
    [Serializable]
    [XmlInclude(typeof(SystemPartInfoTransmitterUnderTest5000TOC))]
    [XmlInclude(typeof(SystemPartInfoTransmitterUnderTest5000TOCe))]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartInfoTransmitterUnderTest : SystemPartInfoBase
    {
        public string Model { get; set; }
        public string PartNumber { get; set; }
        public string SerialNumber { get; set; }
        public string SoftwareVersion { get; set; }
        public string Tag { get; set; }

        /// <summary>
        /// Private, so XmlSerializer leaves it out of the XML.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }
    }
}
