/*
 * Conductivity and TOC test record: one conductivity slope and offset at calibration and two pairs
 * at verification. It also holds lamp hours left, TOC slopes S1 to S3 and offsets O1 to O3 for
 * both calibration and verification, an overall result, an optional next date and detailed
 * entries. It is one concrete ConductivityTOCTestBase that CalibrationData_TOC_Full can hold. Its
 * members match ConductivityTOCTest_6000TOCi one for one, so a change meant for both classes must
 * be made twice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;

namespace PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConductivityTOCTest_5000TOCi : ConductivityTOCTestBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        /// <summary>
        /// Calibration records only a C1 slope and offset.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityCalibrationSlopeC1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityCalibrationOffsetC1Value { get; set; }

        /// <summary>
        /// Verification records C1 and C2, one pair more than calibration.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityVerificationSlopeC1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityVerificationOffsetC1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityVerificationSlopeC2Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityVerificationOffsetC2Value { get; set; }

        /// <summary>
        /// From here on the members repeat CalibrationData_TOC_Basic, apart from the name of the
        /// list.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay LampHoursRemaining { get; set; }

        /// <summary>
        /// The calibration slopes S1 to S3 come first, then the offsets O1 to O3.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationSlopeS1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationSlopeS2Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationSlopeS3Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationOffsetO1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationOffsetO2Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCCalibrationOffsetO3Value { get; set; }

        /// <summary>
        /// Verification repeats the six TOC calibration factors name for name.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationSlopeS1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationSlopeS2Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationSlopeS3Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationOffsetO1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationOffsetO2Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay TOCVerificationOffsetO3Value { get; set; }

        /// <summary>
        /// One result for the whole test, separate from the LimitsResult of each entry.
        /// </summary>
        public IndicationResult TestResult { get; set; }
        /// <summary>
        /// Nullable, so no next date can be stored.
        /// </summary>
        public DateTime? NextCalibration { get; set; }

        /// <summary>
        /// Starts empty, and its name differs from the CalibrationInfoData of the CalibrationData
        /// classes, so name-based mapping will not pair them.
        /// </summary>
        public List<CalibrationInfoBase> ConductivityCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
    }
}
