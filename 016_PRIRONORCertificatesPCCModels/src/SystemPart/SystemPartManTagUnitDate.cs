/*
 * Describes a tagged system part by manufacturer, model, part number and serial number, plus an
 * optional calibration-due date and its measurement units.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartManTagUnitDate : SystemPartInfoBase
    {
        public SystemPartManTagUnitDate()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }

        public string Tag { get; set; }

        public DateTime? CalibrationDue { get; set; }

        /// <summary>
        /// MeasurementUnits is free text. Nothing here ties it to any reading on the certificate.
        /// </summary>
        public string MeasurementUnits { get; set; }
    }
}
