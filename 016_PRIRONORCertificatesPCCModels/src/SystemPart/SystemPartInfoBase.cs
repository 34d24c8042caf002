/*
 * Base type for all system-part descriptions on a certificate. It holds the Name and Section
 * shared by every variant, and each subclass adds its own identification fields.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    /// <summary>
    /// The 19 XmlInclude entries let XmlSerializer write and read any listed subclass through a
    /// SystemPartInfoBase reference. A new variant must be added here. The class is not abstract,
    /// so a bare base instance with only Name and Section can also be stored.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    [XmlInclude(typeof(SystemPartDate2))]
    [XmlInclude(typeof(SystemPartLot))]
    [XmlInclude(typeof(SystemPartMan))]
    [XmlInclude(typeof(SystemPartManSerial))]
    [XmlInclude(typeof(SystemPartManDate))]
    [XmlInclude(typeof(SystemPartManDate2))]
    [XmlInclude(typeof(SystemPartManTag))]
    [XmlInclude(typeof(SystemPartManTagUnitDate))]
    [XmlInclude(typeof(SystemPartManUnitDate))]
    [XmlInclude(typeof(SystemPartRevTag))]
    [XmlInclude(typeof(SystemPartSensor))]
    [XmlInclude(typeof(SystemPartSoftTag))]
    [XmlInclude(typeof(SystemPartSoftTagDate2))]
    [XmlInclude(typeof(SystemPartTagDate2))]
    [XmlInclude(typeof(SystemPartTagVerDate2))]
    [XmlInclude(typeof(SystemPartCatLotDate))]
    [XmlInclude(typeof(SystemPartManPartDate))]
    [XmlInclude(typeof(SystemPartPartSerial))]
    [XmlInclude(typeof(SystemPartSerialSoftTagDate2))]
    public class SystemPartInfoBase
    {
        public SystemPartInfoBase()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Name { get; set; }

        public string Section { get; set; }

    }
}
