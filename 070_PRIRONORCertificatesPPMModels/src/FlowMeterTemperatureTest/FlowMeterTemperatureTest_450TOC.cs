/*
 * Holds one test record with four flow values, six temperature values and a flow-meter calibration
 * list, registered through XmlInclude on FlowMeterTemperatureTestBase. Flow values come as a Mult
 * and Adder pair for calibration and another pair for verification. Temperature calibration covers
 * T1 only, while verification covers T1 and T2. Its members match
 * FlowMeterTemperatureTest_5000TOC.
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
    public class FlowMeterTemperatureTest_450TOC : FlowMeterTemperatureTestBase
    {
        /// <summary>
        /// Empty rather than null on a new instance, and its items need their derived types known
        /// to XmlSerializer.
        /// </summary>
        public List<CalibrationInfoBase> FlowMeterCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
        /// <summary>
        /// Each value property starts null. Only the Adder carries the F suffix in the calibration
        /// pair, and XML element names follow these exact spellings.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowMultValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowAdderFValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowVerificationMultFValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay FlowVerificationAdderFValue { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureCalibrationMultT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureCalibrationAdderT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationMultT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationMultT2Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationAdderT1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TemperatureVerificationAdderT2Value { get; set; }
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }

    }
}
