/*
 * Common base for every PCC calibration record. It is abstract and has no data members, so a
 * certificate always holds one of the concrete subtypes behind this type.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    /// <summary>
    /// Each XmlInclude tells XmlSerializer about one concrete subtype, so a PCCCalibration
    /// reference can be written and read back with its real type. A new subtype must be added here,
    /// or serializing it through the base type fails.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    [XmlInclude(typeof(PCCCalibration_TOC))]
    [XmlInclude(typeof(PCCCalibration_ResTempChannels))]
    [XmlInclude(typeof(PCCCalibration_M300))]
    [XmlInclude(typeof(PCCCalibration_M300ISMM800))]
    [XmlInclude(typeof(PCCCalibration_CRU))]
    [XmlInclude(typeof(PCCCalibration_Ozone))]
    public abstract class PCCCalibration
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    }
}
