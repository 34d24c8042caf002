/*
 * System part carrying both a smart key and a sensor location beside the base fields; it derives
 * directly from SystemPartBase, so it repeats SmartKey rather than inheriting it.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemPart
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SystemPartSCKLocation : SystemPartBase
    {
        public SystemPartSCKLocation()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string SmartKey { get; set; }

        public string SensorLocation { get; set; }
    }
}
