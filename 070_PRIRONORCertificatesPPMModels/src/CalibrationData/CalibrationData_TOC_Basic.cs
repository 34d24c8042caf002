/*
 * Calibration variant that stores lamp hours left and three slope factors, S1 to S3, and three
 * offset factors, O1 to O3. Each factor is recorded for calibration and again for verification. It
 * also keeps an overall result, an optional next date and detailed entries. This set of members
 * matches the TOC part of the ConductivityTOCTest classes, which add conductivity factors on top.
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
    public class CalibrationData_TOC_Basic : CalibrationDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay LampHoursRemaining { get; set; }

        /// <summary>
        /// Six calibration factors follow, slopes S1 to S3 and then offsets O1 to O3, and
        /// verification repeats the same six.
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
        /// One result for the whole calibration, separate from the LimitsResult that each
        /// CalibrationInfoBase entry carries.
        /// </summary>
        public IndicationResult TestResult { get; set; }
        /// <summary>
        /// Nullable, so having no next date is a valid state.
        /// </summary>
        public DateTime? NextCalibration { get; set; }

        /// <summary>
        /// Named CalibrationInfoData here but ConductivityCalibrationInfoData in the
        /// ConductivityTOCTest classes, so name-based mapping will not pair the two.
        /// </summary>
        public List<CalibrationInfoBase> CalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
    }
}
