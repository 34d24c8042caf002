/*
 * Describes a system part by manufacturer, model, part number and serial number, with no dates.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartMan : SystemPartInfoBase
    {
        public SystemPartMan()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// All four fields are free text and none is checked for presence.
        /// </summary>
        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }
    }
}
