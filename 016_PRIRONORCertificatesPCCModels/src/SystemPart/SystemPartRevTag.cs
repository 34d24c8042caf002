/*
 * Describes a system part by serial number, revision number and tag.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartRevTag : SystemPartInfoBase
    {
        public SystemPartRevTag()
        {

        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string SerialNumber { get; set; }

        public string RevisionNumber { get; set; }

        public string Tag { get; set; }
    }
}
