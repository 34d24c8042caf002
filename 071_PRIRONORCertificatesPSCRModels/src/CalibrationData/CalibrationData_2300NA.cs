/*
 * Holds calibration results for one analyzer model in four groups: auto slope, auto offset,
 * electrode slope and electrode offset. Each group pairs a limit-range string, a measured value
 * and a tolerance result. The class derives from CalibrationDataBase, so it can sit in a
 * certificate's base-typed CalibrationData slot and still serialize as its concrete type.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PSCR.Models.CalibrationData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationData_2300NA : CalibrationDataBase
    {
        public CalibrationData_2300NA()
        {  }
    
        /// <summary>
        /// Summary text comes from the shared GetDebuggerDisplay extension, and the member itself
        /// is hidden from the debugger's member list.
        /// </summary>
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        public string AutoSlopeLimitRange { get; set; }
        /// <summary>
        /// Each measured value starts as a new instance, so it is not null unless a caller sets it
        /// to null.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay AutoSlopeValue { get; set; } = new DecimalNumberDisplay();
        public IndicationResult AutoSlopeToleranceResult { get; set; }
        
        /// <summary>
        /// The offset group follows the same range, value and result pattern as the slope group
        /// above.
        /// </summary>
        public string AutoOffsetLimitRange { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay AutoOffsetValue { get; set; } = new DecimalNumberDisplay();
        public IndicationResult AutoOffsetToleranceResult { get; set; }
        
        /// <summary>
        /// The electrode groups repeat the auto groups' layout for the electrode measurements.
        /// </summary>
        public string ElectrodeSlopeLimitRange { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ElectrodeSlopeValue { get; set; } = new DecimalNumberDisplay();
        public IndicationResult ElectrodeSlopeToleranceResult { get; set; }
        
        public string ElectrodeOffsetLimitRange { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ElectrodeOffsetValue { get; set; } = new DecimalNumberDisplay();
        public IndicationResult ElectrodeOffsetToleranceResult { get; set; }
    }
}
