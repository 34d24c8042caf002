using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    ///     DTO Model for Repeatability Test Data.
    /// </summary>
    [Serializable]
    public class RepeatabilityTestData : TestData
    {
        public RepeatabilityTestData() { }

        /// <summary>
        /// The shared fields go to TestData, which clones translatedOption. That argument therefore
        /// must be non-null.
        /// </summary>
        public RepeatabilityTestData(Guid testId, string option, TranslatableItem translatedOption, double deviationInReadability, double? toleranceInReadability, int scaleRangeReadabilityPrecisionInGrams)
            : base(testId, option, translatedOption, scaleRangeReadabilityPrecisionInGrams)
        {
            // A null tolerance is allowed here. It is written as a nil XML element and is treated
            // as "not outside tolerance".
            ToleranceInReadability = toleranceInReadability;
            DeviationInReadability = deviationInReadability;
        }

        /// <summary>
        ///     Property "IsOutsideTolerance" represents boolean object defining if the deviation lies outside
        ///     tolerance limit or not.
        /// </summary>
        [XmlIgnore]
        public override bool IsOutsideTolerance => ToleranceInReadability < DeviationInReadability;

        /// <summary>
        ///     Property "ToleranceInReadability" represents tolerance value of the deviation in respect to scale readability.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public double? ToleranceInReadability { get; set; }

        /// <summary>
        ///     Property "DeviationInReadability" represents the input deviation value in respect to Scale readability
        /// </summary>
        public double DeviationInReadability { get; set; }

        /// <summary>
        /// The copy passes through the public constructor, so TranslatedOption is cloned again
        /// instead of shared.
        /// </summary>
        private RepeatabilityTestData(RepeatabilityTestData other)
            : this(other.TestId, other.Option, other.TranslatedOption, other.DeviationInReadability,
                other.ToleranceInReadability, other.ScaleRangeReadabilityPrecisionInGrams)
        {

        }

        #region - ICloneable -

        /// <summary>
        /// This overrides the abstract TestData.Clone and returns a RepeatabilityTestData.
        /// </summary>
        public override object Clone()
        {
            return new RepeatabilityTestData(this);
        }

        #endregion
    }
}
