/*
 * One TOC measurement item for the 5000TOCi instrument, with TOC, compensated conductivity and
 * temperature values plus a material. It has no readings list, and each value object starts
 * initialized rather than null.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.SSTR.Models
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TOCMeasurementItem5000TOCi : TOCMeasurementItemBase
    {
        [DebuggerHidden]
        string DebuggerDisplay { get { return this.GetDebuggerDisplay(); } }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCValue { get; set; } = new DecimalNumberDisplay();

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay CompensatedConductivityValue { get; set; } = new DecimalNumberDisplay();

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureValue { get; set; } = new DecimalNumberDisplay();

        public string Material { get; set; }
    }
}
