/*
 * Describes a system part by manufacturer, model and serial number, plus an optional
 * calibration-due date.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartManDate : SystemPartInfoBase
    {
        public SystemPartManDate()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// This variant keeps only the due date and has no last-calibrated date.
        /// </summary>
        public DateTime? CalibrationDue { get; set; }
    }
}
