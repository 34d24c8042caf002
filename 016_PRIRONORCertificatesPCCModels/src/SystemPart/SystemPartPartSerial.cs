/*
 * Describes a system part by part number and serial number only.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartPartSerial : SystemPartInfoBase
    {
        public SystemPartPartSerial()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }
    }
}
