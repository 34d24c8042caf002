/*
 * System part that adds a smart key string to the base name, part number and serial number, and is
 * serialized as a SystemPart list item.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemPart
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SystemPartSCK : SystemPartBase
    {
        public SystemPartSCK()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string SmartKey { get; set; }
    }
}
