/*
 * Holds one test record: a flow-meter calibration list plus Slope and Offset values for flow and
 * temperature, matching FlowMeterTemperatureTest_5000TOCi member for member. It is a separate
 * subclass listed in the XmlInclude set of FlowMeterTemperatureTestBase, so it is written with its
 * own xsi:type and a record read back keeps this type. No logic runs here beyond the debugger
 * text.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;

namespace PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class FlowMeterTemperatureTest_6000TOCi : FlowMeterTemperatureTestBase
    {
        /// <summary>
        /// Initialized empty so callers can add entries at once, although the public setter still
        /// allows null.
        /// </summary>
        public List<CalibrationInfoBase> FlowMeterCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
        /// <summary>
        /// Four flow values: calibration Slope and Offset, then verification Slope and Offset with
        /// the F suffix, each null until set.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowSlopeValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowOffsetValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowVerificationSlopeFValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowVerificationOffsetFValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureCalibrationSlopeT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureCalibrationOffsetT1Value { get; set; }
        /// <summary>
        /// Verification holds T1 and T2 for both Slope and Offset, whereas calibration above holds
        /// T1 only.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationSlopeT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationSlopeT2Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationOffsetT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationOffsetT2Value { get; set; }
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }

    }
}
