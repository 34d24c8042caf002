/*
 * Carries the data for one error-of-indication graph: two axis captions, the measured points and
 * the range tolerance points, keyed by a test id. Every constructor chains to the parameterless
 * one, so both lists exist even when nothing else is set. Clone routes through the full
 * constructor, so the copy gets its own captions and freshly cloned points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    [Serializable]
    public class ErrorOfIndicationData : ICloneable
    {
        public ErrorOfIndicationData()
        {
            ErrorOfIndicationDataPoints = new List<ErrorOfIndicationTestData>();
            RangeToleranceDataPoints = new List<RangeToleranceTestData>();
        }

        /// <summary>
        /// The parameterless constructor leaves TestId as Guid.Empty; this overload is the only
        /// place that sets it during construction.
        /// </summary>
        public ErrorOfIndicationData(Guid testId) : this()
        {
            TestId = testId;
        }

        public ErrorOfIndicationData(
            Guid testId,
            TranslatableItem calibrationPointsAxisTranslation,
            TranslatableItem errorOfIndicationAxisTranslation,
            IEnumerable<ErrorOfIndicationTestData> errorOfIndicationDataPoints,
            IEnumerable<RangeToleranceTestData> rangeToleranceDataPoints) : this(testId)
        {
            // Both captions are cloned without a null check, so this overload needs non-null
            // captions. Null point sequences instead become empty lists.
            CalibrationPointsAxisTranslation = calibrationPointsAxisTranslation.Clone() as TranslatableItem;
            ErrorOfIndicationAxisTranslation = errorOfIndicationAxisTranslation.Clone() as TranslatableItem;
            ErrorOfIndicationDataPoints = errorOfIndicationDataPoints?.Select(x => x.Clone() as ErrorOfIndicationTestData).ToList() ?? new List<ErrorOfIndicationTestData>();
            RangeToleranceDataPoints = rangeToleranceDataPoints?.Select(x => x.Clone() as RangeToleranceTestData).ToList() ?? new List<RangeToleranceTestData>();
        }

        /// <summary>
        /// Reuses the public overload, so the copy is deep in the same way as construction.
        /// </summary>
        private ErrorOfIndicationData(ErrorOfIndicationData other) : this(testId: other.TestId, calibrationPointsAxisTranslation: other.CalibrationPointsAxisTranslation, errorOfIndicationAxisTranslation: other.ErrorOfIndicationAxisTranslation, errorOfIndicationDataPoints: other.ErrorOfIndicationDataPoints, rangeToleranceDataPoints: other.RangeToleranceDataPoints)
        {
        }

        #region Properties

        public TranslatableItem CalibrationPointsAxisTranslation { get; set; }

        public TranslatableItem ErrorOfIndicationAxisTranslation { get; set; }

        public List<ErrorOfIndicationTestData> ErrorOfIndicationDataPoints { get; set; }

        public List<RangeToleranceTestData> RangeToleranceDataPoints { get; set; }

        public Guid TestId { get; set; }

        #endregion

        public object Clone()
        {
            return new ErrorOfIndicationData(this);
        }
    }
}
