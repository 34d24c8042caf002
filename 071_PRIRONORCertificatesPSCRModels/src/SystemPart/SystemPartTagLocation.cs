/*
 * System part with a sensor tag, a firmware/software version and a sensor location; it derives
 * directly from SystemPartBase, so it repeats SystemPartTag's fields instead of inheriting them.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemPart
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SystemPartTagLocation : SystemPartBase
    {
        public SystemPartTagLocation()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string SensorTag { get; set; }

        public string FirmwareSoftwareVersion { get; set; }

        public string SensorLocation { get; set; }
    }
}
