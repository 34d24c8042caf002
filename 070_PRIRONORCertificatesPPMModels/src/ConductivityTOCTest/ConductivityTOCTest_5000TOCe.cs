/*
 * Holds one test's conductivity and TOC figures, with the full three-multiplier, three-adder TOC
 * layout shared by the 4000TOC, 450TOC and 5000TOC models rather than the shorter 4000TOCe one. It
 * has no behavior of its own. Its calibration entry list starts empty instead of null, and its
 * next-calibration date is nullable. Like every sibling, it depends on the base type's XmlInclude
 * entry to be written and read by XmlSerializer where the base type is declared.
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
    /// Serializable opens the type to runtime serialization, and nq makes the debugger display the
    /// summary string without quotes.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConductivityTOCTest_5000TOCe : ConductivityTOCTestBase
    {
        /// <summary>
        /// DebuggerHidden keeps the debugger from stepping into this private getter, which the
        /// attributes below reference by name.
        /// </summary>
        [DebuggerHidden()]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(); }
        }

        /// <summary>
        /// Using nameof ties each DebuggerDisplayInclude to the DebuggerDisplay property, so a
        /// rename is checked at compile time rather than left as a stale string.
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

        /// <summary>
        /// Lamp hours sit between the conductivity and TOC groups and carry the same
        /// DebuggerDisplayInclude as the coefficient properties.
        /// </summary>
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay LampHoursRemaining { get; set; }

        /// <summary>
        /// TOC calibration here has three multipliers, M1 to M3, and three adders, A1 to A3, one
        /// pair more than the 4000TOCe model.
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

        /// <summary>
        /// The TOC verification group mirrors calibration one for one, so a coefficient added to
        /// one group has no counterpart in the other unless it is added there too.
        /// </summary>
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

        /// <summary>
        /// This is the last property with DebuggerDisplayInclude; the list, result and date
        /// properties after it carry none.
        /// </summary>
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public DecimalNumberDisplay TOCVerificationAdderA3Value { get; set; }

        /// <summary>
        /// Gets or sets the conductivity calibration information data.
        /// </summary>
        /// <value>
        /// The conductivity calibration information data.
        /// </value>
        public List<CalibrationInfoBase> ConductivityCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();

        /// <summary>
        /// Gets or sets the test result.
        /// </summary>
        /// <value>
        /// The test result.
        /// </value>
        public IndicationResult TestResult { get; set; }

        /// <summary>
        /// Gets or sets the next calibration.
        /// </summary>
        /// <value>
        /// The next calibration.
        /// </value>
        public DateTime? NextCalibration { get; set; }
    }
}
#pragma warning restore 1591
