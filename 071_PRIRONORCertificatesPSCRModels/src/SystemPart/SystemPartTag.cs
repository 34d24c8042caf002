/*
 * System part that records a sensor tag and its firmware/software version beside the base fields;
 * SystemPartBase's XmlInclude lets it round-trip inside SystemParts lists.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemPart
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SystemPartTag : SystemPartBase
    {
        public SystemPartTag()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string SensorTag { get; set; }

        public string FirmwareSoftwareVersion { get; set; }
    }
}
