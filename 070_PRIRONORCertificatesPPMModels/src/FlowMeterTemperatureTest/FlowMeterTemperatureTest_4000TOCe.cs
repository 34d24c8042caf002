/*
 * Holds the flow-meter calibration list and six temperature correction values for one test record.
 * Its members match FlowMeterTemperatureTest_4000TOC, but it is a separate type and so gets its
 * own xsi:type in XML. Every DecimalNumberDisplay property starts null.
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
    public class FlowMeterTemperatureTest_4000TOCe : FlowMeterTemperatureTestBase
    {
        /// <summary>
        /// Initialized to an empty list, so a fresh instance shows no entries rather than null.
        /// </summary>
        public List<CalibrationInfoBase> FlowMeterCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
        /// <summary>
        /// XmlSerializer names elements after these properties, so renaming one breaks reading
        /// existing XML.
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
