/*
 * Carries one test's conductivity and TOC figures: calibration and verification coefficients,
 * remaining lamp hours, attached calibration entries, a result and an optional next date. It has
 * the same full set of three TOC multipliers and adders as the 4000TOC and 5000TOC models. Being a
 * plain data holder, it depends on the base type's XmlInclude entry to round-trip through
 * XmlSerializer when stored as the base.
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
    /// Serializable allows runtime serialization, and the nq option in DebuggerDisplay shows the
    /// summary string unquoted.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConductivityTOCTest_450TOC : ConductivityTOCTestBase
    {
        /// <summary>
        /// Hidden from stepping and private, this getter is read only through its name in the
        /// attributes of this class.
        /// </summary>
        [DebuggerHidden()]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(); }
        }

        /// <summary>
        /// The nameof argument binds each DebuggerDisplayInclude to the DebuggerDisplay property,
        /// so a rename cannot leave a stale string behind.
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
        /// TOC calibration uses three multipliers and three adders, and the verification group
        /// below repeats the same M1 to M3 and A1 to A3 layout.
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
        /// An empty list is assigned at construction, so entries can be added at once; assigning
        /// through the setter can still leave it null.
        /// </summary>
        public List<CalibrationInfoBase> ConductivityCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();

        public IndicationResult TestResult { get; set; }

        /// <summary>
        /// Null means no next-calibration date has been recorded.
        /// </summary>
        public DateTime? NextCalibration { get; set; }
    }
}
#pragma warning restore 1591
