/*
 * Reference-style calibration entry that also stores an LED count. It derives from CalibrationInfo
 * and not from CalibrationInfoReference, so it declares its own ReferencedValue and ResultValue.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationInfo
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationInfoReferenceLED: CalibrationInfo
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        public DecimalNumberDisplay ReferencedValue { get; set; }
        public DecimalNumberDisplay LEDCount { get; set; }
        public DecimalNumberDisplay ResultValue { get; set; }
    }
}
