/*
 * Conductivity and TOC test record with the same members as ConductivityTOCTest_5000TOCi. It holds
 * a C1 conductivity slope and offset at calibration, C1 and C2 pairs at verification, lamp hours,
 * TOC slopes S1 to S3 and offsets O1 to O3 for calibration and verification, a test result, an
 * optional next date and detailed entries. CalibrationData_TOC_Full can hold it through
 * ConductivityTOCTestBase. Because the two classes are identical, an edit meant for both has to be
 * copied by hand.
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
    public class ConductivityTOCTest_6000TOCi : ConductivityTOCTestBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        /// <summary>
        /// Only a single conductivity calibration pair, C1, is recorded.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityCalibrationSlopeC1Value { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityCalibrationOffsetC1Value { get; set; }

        /// <summary>
        /// Verification adds a second conductivity pair, C2, on top of C1.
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
        /// The remaining members match CalibrationData_TOC_Basic except for the name of the list.
        /// </summary>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay LampHoursRemaining { get; set; }

        /// <summary>
        /// Three calibration slopes, then three offsets.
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
        /// The verification factors copy the calibration names one for one.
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
        /// Overall outcome of the test, separate from the result of each entry.
        /// </summary>
        public IndicationResult TestResult { get; set; }
        /// <summary>
        /// Null means no next calibration date was stored.
        /// </summary>
        public DateTime? NextCalibration { get; set; }

        /// <summary>
        /// Initialised empty; its name is ConductivityCalibrationInfoData, not CalibrationInfoData,
        /// which matters to any mapping by name.
        /// </summary>
        public List<CalibrationInfoBase> ConductivityCalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
    }
}
