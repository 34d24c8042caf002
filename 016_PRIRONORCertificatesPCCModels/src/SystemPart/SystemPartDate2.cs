/*
 * Describes a system part by model, part number and serial number, plus last-calibrated and
 * calibration-due dates that are both optional.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartDate2 : SystemPartInfoBase
    {
        public SystemPartDate2()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Both dates are nullable and independent of each other. Nothing here checks that
        /// CalibrationDue falls after LastCalibrated.
        /// </summary>
        public DateTime? LastCalibrated { get; set; }

        public DateTime? CalibrationDue { get; set; }
    }
}
