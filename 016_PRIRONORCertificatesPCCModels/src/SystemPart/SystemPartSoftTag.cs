/*
 * Describes a system part by model, part number, serial number, software version and tag, with no
 * dates.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartSoftTag : SystemPartInfoBase
    {
        public SystemPartSoftTag()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// SoftwareVersion is a plain string, so versions compare only as text and are not parsed.
        /// </summary>
        public string SoftwareVersion { get; set; }

        public string Tag { get; set; }
    }
}
