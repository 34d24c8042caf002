/*
 * Holds the recorded values of one conductivity and TOC test: multiplier and adder settings for
 * calibration and verification, a remaining lamp-hours figure, attached calibration entries, a
 * result and an optional next date. It has no logic of its own. Callers fill it through the
 * setters, XmlSerializer reaches it through the base type's XmlInclude list, and the debugger
 * summarizes it through the shared display helper.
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
    /// Serializable marks the type for runtime serialization, and the nq specifier makes the
    /// debugger show the DebuggerDisplay string without quotes.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConductivityTOCTest_4000TOC : ConductivityTOCTestBase
    {
        /// <summary>
        /// Private and DebuggerHidden, so the debugger does not step into this getter; the
        /// DebuggerDisplay attribute and the nameof references below reach it by name.
        /// </summary>
        [DebuggerHidden()]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(); }
        }

        /// <summary>
        /// nameof keeps each DebuggerDisplayInclude value in step with the property name, so a
        /// rename updates every reference at compile time.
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
        /// Calibration and verification each carry three TOC multipliers, M1 to M3, and three
        /// adders, A1 to A3, as in the 450TOC and 5000TOC models.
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
        /// Initialized to an empty list, so a new instance accepts entries without a null check,
        /// though the public setter can still replace it or set it to null.
        /// </summary>
        public List<CalibrationInfoBase> ConductivityCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();

        public IndicationResult TestResult { get; set; }

        /// <summary>
        /// Nullable, so null means no next-calibration date is set rather than a default DateTime.
        /// </summary>
        public DateTime? NextCalibration { get; set; }
    }
}
#pragma warning restore 1591
