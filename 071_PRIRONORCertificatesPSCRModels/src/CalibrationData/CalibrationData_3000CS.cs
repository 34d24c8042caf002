/*
 * Holds calibration results for an analyzer that measures chloride and sulfate. There are six
 * measured values: slope, offset and a reading for each ion. Free-text comments are stored
 * alongside. The class derives from CalibrationDataBase for base-typed storage and XML
 * serialization.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PSCR.Models.CalibrationData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationData_3000CS : CalibrationDataBase
    {
        public CalibrationData_3000CS()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// One limit range and one tolerance result at the end cover all six values, unlike the
        /// one-result-per-value groups in the other calibration types.
        /// </summary>
        public string ChlorideSulfateAccuracyLimitRange { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay SlopeChlorideValue { get; set; } = new DecimalNumberDisplay();
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay SlopeSulfateValue { get; set; } = new DecimalNumberDisplay();
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay OffsetChlorideValue { get; set; } = new DecimalNumberDisplay();
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay OffsetSulfateValue { get; set; } = new DecimalNumberDisplay();
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ChlorideValue { get; set; } = new DecimalNumberDisplay();
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay SulfateValue { get; set; } = new DecimalNumberDisplay();
        public IndicationResult ChlorideSulfateAccuracyToleranceResult { get; set; }
        /// <summary>
        /// Free text, left null until set.
        /// </summary>
        public string Comments { get; set; }
    }
}
