/*
 * Describes a system part by manufacturer, model, part number and serial number, plus an optional
 * calibration-due date.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartManPartDate : SystemPartInfoBase
    {
        public SystemPartManPartDate()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Null means no due date is recorded.
        /// </summary>
        public DateTime? CalibrationDue { get; set; }
    }
}
