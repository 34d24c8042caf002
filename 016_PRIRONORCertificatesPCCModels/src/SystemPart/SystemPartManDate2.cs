/*
 * Describes a system part by manufacturer, model and serial number, plus optional last-calibrated
 * and calibration-due dates.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartManDate2 : SystemPartInfoBase
    {
        public SystemPartManDate2()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// The two dates are independent nullables. Nothing here enforces their order.
        /// </summary>
        public DateTime? LastCalibrated { get; set; }

        public DateTime? CalibrationDue { get; set; }
    }
}
