/*
 * Carries one test record with a flow-meter calibration list, four flow values and six temperature
 * values, registered through XmlInclude on FlowMeterTemperatureTestBase. Its layout parallels
 * FlowMeterTemperatureTest_5000TOC but uses Slope and Offset names instead of Mult and Adder, so
 * its XML element names differ. It matches FlowMeterTemperatureTest_6000TOCi member for member.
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
    public class FlowMeterTemperatureTest_5000TOCi : FlowMeterTemperatureTestBase
    {
        /// <summary>
        /// A fresh instance starts with an empty list rather than null.
        /// </summary>
        public List<CalibrationInfoBase> FlowMeterCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
        /// <summary>
        /// Flow calibration Slope and Offset come first, then the verification pair with the F
        /// suffix, and all start null.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowSlopeValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowOffsetValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowVerificationSlopeFValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowVerificationOffsetFValue { get; set; }
        /// <summary>
        /// Temperature calibration keeps T1 only, while verification below keeps T1 and T2.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureCalibrationSlopeT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureCalibrationOffsetT1Value { get; set; }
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
