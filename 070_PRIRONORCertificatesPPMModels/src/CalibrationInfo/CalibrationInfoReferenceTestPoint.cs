/*
 * Reference-style calibration entry that tags its reading with an integer test point, which
 * defaults to 0 when unset. As a sibling of CalibrationInfoReference, it declares its own
 * ReferencedValue and ResultValue.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationInfo
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationInfoReferenceTestPoint : CalibrationInfo
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        public DecimalNumberDisplay ReferencedValue { get; set; }
        public int TestPoint { get; set; }
        public DecimalNumberDisplay ResultValue { get; set; }

    }
}
