/*
 * Holds the readings of one conductivity and TOC test in the same shape as the 4000TOC model,
 * except that both TOC groups stop at the second multiplier and adder. Like its siblings it holds
 * data only and is serialized through the base type's XmlInclude list.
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
    /// The nq format drops the quotes around the string returned by the private DebuggerDisplay
    /// property.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConductivityTOCTest_4000TOCe : ConductivityTOCTestBase
    {
        /// <summary>
        /// DebuggerHidden stops the debugger from stepping into this getter, which is private and
        /// reached by name through the attributes.
        /// </summary>
        [DebuggerHidden()]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(); }
        }

        /// <summary>
        /// Every DebuggerDisplayInclude points at DebuggerDisplay through nameof, so renaming that
        /// property is checked by the compiler.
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
        /// The TOC groups here have only M1 and M2 multipliers and A1 and A2 adders, so code
        /// mapping a three-coefficient model onto this one has no M3 or A3 property to fill.
        /// </summary>
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationMultM1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationMultM2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationAdderA1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCCalibrationAdderA2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationMultM1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationMultM2Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationAdderA1Value { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationAdderA2Value { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, though the setter can replace it.
        /// </summary>
        public List<CalibrationInfoBase> ConductivityCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();

        public IndicationResult TestResult { get; set; }

        /// <summary>
        /// Null stands for no next-calibration date.
        /// </summary>
        public DateTime? NextCalibration { get; set; }
    }
}
#pragma warning restore 1591
