/*
 * Holds an M300 calibration for a certificate: two lists of point checks, one per channel, plus
 * free-text comments.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCCalibration_M300 : PCCCalibration
    {
        public PCCCalibration_M300()
        {

        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Both channels write their items as PointChannel elements, so only the wrapper element
        /// name (ChannelA or ChannelB) tells them apart.
        /// </summary>
        [XmlArrayItem("PointChannel")]
        public PointChannelEntry[] ChannelA { get; set; }

        [XmlArrayItem("PointChannel")]
        public PointChannelEntry[] ChannelB { get; set; }

        public string Comments { get; set; }

    }
}
