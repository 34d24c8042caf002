/*
 * Carries one test record made of a flow-meter calibration list and six temperature values, with
 * no flow values. It matches FlowMeterTemperatureTest_4000TOC member for member but is serialized
 * under its own xsi:type.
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
    public class FlowMeterTemperatureTest_5000TOCe : FlowMeterTemperatureTestBase
    {
        /// <summary>
        /// Empty on construction, so a new instance never exposes a null list until something
        /// assigns one.
        /// </summary>
        public List<CalibrationInfoBase> FlowMeterCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
        /// <summary>
        /// Calibration stores T1 only, while the four verification properties below hold T1 and T2
        /// pairs. All of them stay null unless set.
        /// </summary>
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
