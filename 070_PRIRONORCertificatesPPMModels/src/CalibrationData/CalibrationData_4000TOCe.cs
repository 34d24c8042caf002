/*
 * Calibration variant that stores lamp hours left and two multiplier and two adder factors. Each
 * factor is recorded once for calibration and once for verification. It also keeps an overall
 * result, an optional next calibration date and a list of detailed entries, with every numeric
 * reading held as a DecimalNumberDisplay.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationData_4000TOCe : CalibrationDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        /// <summary>
        /// The Value names the private DebuggerDisplay member that every model in these files
        /// declares.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay LampHoursRemaining { get; set; }

        /// <summary>
        /// The calibration factors are two multipliers, M1 and M2, then two adders, A1 and A2.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationMultM1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationMultM2Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationAdderA1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationAdderA2Value { get; set; }

        /// <summary>
        /// The verification set mirrors the calibration set name for name.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationMultM1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationMultM2Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationAdderA1Value { get; set; }
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationAdderA2Value { get; set; }

        public IndicationResult TestResult { get; set; }
        /// <summary>
        /// Nullable, so a certificate can carry no next date.
        /// </summary>
        public DateTime? NextCalibration { get; set; }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<CalibrationInfoBase> CalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
    }
}
