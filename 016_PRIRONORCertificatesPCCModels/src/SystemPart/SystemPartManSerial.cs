/*
 * Describes a system part by manufacturer, model and serial number only.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartManSerial : SystemPartInfoBase
    {
        public SystemPartManSerial()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// All three fields are unchecked strings that stay null until set.
        /// </summary>
        public string SerialNumber { get; set; }
    }
}
