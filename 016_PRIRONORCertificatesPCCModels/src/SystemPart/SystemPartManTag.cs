/*
 * Describes a system part by manufacturer, model, part number, serial number and a tag, with no
 * dates.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartManTag : SystemPartInfoBase
    {
        public SystemPartManTag()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Tag is free text. Nothing here checks it for uniqueness across parts.
        /// </summary>
        public string Tag { get; set; }
    }
}
