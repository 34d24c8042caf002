/*
 * System part that records a software version string in addition to the base name, part number and
 * serial number, serialized as a SystemPart list item.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemPart
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SystemPartSW : SystemPartBase
    {
        public SystemPartSW()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string SoftwareVersion { get; set; }
    }
}
