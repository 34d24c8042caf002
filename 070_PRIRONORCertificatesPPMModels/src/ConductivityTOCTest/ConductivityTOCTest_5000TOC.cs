/*
 * Stores the values of one conductivity and TOC test: conductivity coefficients for calibration
 * and verification, TOC multipliers and adders for both, remaining lamp hours, attached
 * calibration entries, a result and an optional next date. Its layout matches the 450TOC model
 * member for member. It contains no behavior and reaches XmlSerializer through the base type's
 * XmlInclude list whenever it is held as the base.
 */
#pragma warning disable 1591

namespace PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest
{
    using PRIRONOR.Certificates.Common.Diagnostics;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Serializable enables runtime serialization, while nq tells the debugger to show the
    /// DebuggerDisplay text without quotes.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConductivityTOCTest_5000TOC : ConductivityTOCTestBase
    {
        /// <summary>
        /// The getter is private and marked DebuggerHidden, so stepping skips it and only the
        /// attributes in this class refer to it.
        /// </summary>
        [DebuggerHidden()]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(); }
        }

        /// <summary>
        /// Referencing DebuggerDisplay through nameof makes the compiler check each
        /// DebuggerDisplayInclude value against the real property name.
        /// </summary>
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay ConductivityCalibrationMultC1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay ConductivityCalibrationAdderC1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay ConductivityVerificationMultC1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay ConductivityVerificationAdderC1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay ConductivityVerificationMultC2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay ConductivityVerificationAdderC2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay LampHoursRemaining { get; set; }

        /// <summary>
        /// Three TOC multipliers and three adders are kept for calibration here, and the
        /// verification group repeats them one for one.
        /// </summary>
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationMultM1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationMultM2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationMultM3Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationAdderA1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationAdderA2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationAdderA3Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationMultM1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationMultM2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationMultM3Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationAdderA1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationAdderA2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationAdderA3Value { get; set; }

        /// <summary>
        /// The list is created empty with each new instance, so adding entries needs no null check
        /// unless the setter later assigns null.
        /// </summary>
        public List<CalibrationInfoBase> ConductivityCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();

        public IndicationResult TestResult { get; set; }

        /// <summary>
        /// A null value means no next-calibration date is set.
        /// </summary>
        public DateTime? NextCalibration { get; set; }
    }
}
#pragma warning restore 1591
