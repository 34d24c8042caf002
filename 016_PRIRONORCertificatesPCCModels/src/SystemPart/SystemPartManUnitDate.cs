/*
 * Describes a system part by manufacturer, model, part number and serial number, plus an optional
 * calibration-due date and its measurement units. It matches the tagged variant, minus the Tag.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartManUnitDate : SystemPartInfoBase
    {
        public SystemPartManUnitDate()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        public DateTime? CalibrationDue { get; set; }

        public string MeasurementUnits { get; set; }
    }
}
