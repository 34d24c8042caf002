/*
 * Calibration entry that sets a reference value beside the measured CalibrationValue and stores
 * the outcome in ResultValue, which this class only holds and never computes.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationInfo
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationInfoReference: CalibrationInfo
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        public DecimalNumberDisplay ReferencedValue { get; set; }
        public DecimalNumberDisplay ResultValue { get; set; }
    }
}
