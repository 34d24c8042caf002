/*
 * Defines the XML-serialized repeatability test and its readings. GwpToleranceRepeatabilityTest
 * extends RepeatabilityTest with GWP tolerances and as-found/as-left 4D-rule flags.
 * ToleranceRepeatabilityTest adds tolerance limits and per-stage results, and the manufacturer and
 * verification variants add standard deviations or verification limits on top. The XmlInclude
 * attributes let XmlSerializer write and read these subtypes wherever a base type is declared.
 * Each RepeatabilityReading pairs an as-found and an as-left point for one test point, and each
 * point stores its confirm time as a round-trip string.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(ToleranceRepeatabilityTest))]
    [System.Xml.Serialization.XmlInclude(typeof(ManufacturerRepeatabilityTest))]
    public class GwpToleranceRepeatabilityTest : RepeatabilityTest
    {
        public GwpToleranceRepeatabilityTest()
        {
            Tolerances = new List<GwpTolerance>();
            // Stores the enum member's name, here "Gwp", rather than the enum value.
            ToleranceType = PRIRONOR.Certificates.ACC.Models.ToleranceType.Gwp.ToString();
        }

        [System.Xml.Serialization.XmlArray("GwpRepeatabilityTolerances")]
        [System.Xml.Serialization.XmlArrayItem("GwpRepeatabilityTolerance")]
        public List<GwpTolerance> Tolerances { get; set; }

        public string ToleranceType { get; set; }

        /// <summary>
        /// Property defined to handle applicability of 4D rule to the tolerance at as found condition in ACM
        /// </summary>
        public bool AsFoundIs4DRuleApplied { get; set; }

        /// <summary>
        /// Property defined to handle applicability of 4D rule to the tolerance at as left condition in ACM
        /// </summary>
        public bool AsLeftIs4DRuleApplied { get; set; }

        /// <summary>
        /// Method to align the as found and as left test results of repeatability test for GWP where one of them has not been conducted
        /// </summary>
        public override void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            base.CopyAsFoundAndAsLeftTestResultsForGwp();

            // Together with the next check, this makes both flags the OR of their earlier values.
            // False/true and true/false both end as true/true, equal flags are left alone, and a
            // flag that is set is never cleared.
            if (!AsFoundIs4DRuleApplied && AsFoundIs4DRuleApplied != AsLeftIs4DRuleApplied)
            {
                AsFoundIs4DRuleApplied = AsLeftIs4DRuleApplied;
            }


            if (!AsLeftIs4DRuleApplied && AsFoundIs4DRuleApplied != AsLeftIs4DRuleApplied)
            {
                AsLeftIs4DRuleApplied = AsFoundIs4DRuleApplied;
            }

            // Each tolerance aligns its own as-found and as-left results, and an empty list does
            // nothing. If Tolerances is set to null after construction, this loop throws.
            foreach (var tolerance in this.Tolerances)
            {
                tolerance.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
        }

    }

    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(ManufacturerRepeatabilityTest))]
    [System.Xml.Serialization.XmlInclude(typeof(VerificationRepeatabilityTest))]
    public class ToleranceRepeatabilityTest : GwpToleranceRepeatabilityTest, IHasTolerance
    {
        public ToleranceRepeatabilityTest()
        {
            // All four results start as NotApplicable rather than the enum's default, so a stage
            // that is never evaluated keeps that value.
            AsFoundResult = IndicationResult.NotApplicable;
            AsLeftResult = IndicationResult.NotApplicable;

            AsFoundToleranceResult = IndicationResult.NotApplicable;
            AsLeftToleranceResult = IndicationResult.NotApplicable;

        }

        public NumberDisplay InitialTolerance { get; set; }


        public NumberDisplay Tolerance { get; set; }

        /// <summary>
        /// With IsNullable, a null value is written as an xsi:nil element instead of being left
        /// out.
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public bool? InServiceTolerance { get; set; }


        public IndicationResult AsFoundResult { get; set; }

        public IndicationResult AsLeftResult { get; set; }

        public IndicationResult AsFoundToleranceResult { get; set; }

        public IndicationResult AsLeftToleranceResult { get; set; }


        public NumberDisplay AsFoundMaxDeviation { get; set; }

        public NumberDisplay AsLeftMaxDeviation { get; set; }

        public NumberDisplay AsFoundEurametMaxDeviation { get; set; }

        public NumberDisplay AsLeftEurametMaxDeviation { get; set; }

        public IndicationResult OverallAsFoundTestResult { get; set; }

        public IndicationResult OverallAsLeftTestResult { get; set; }
    }

    [Serializable]
    public class ManufacturerRepeatabilityTest : ToleranceRepeatabilityTest
    {

        public NumberDisplay AsFoundManufacturerSd { get; set; }

        public NumberDisplay AsLeftManufacturerSd { get; set; }
    }

    [Serializable]
    public class VerificationRepeatabilityTest : ToleranceRepeatabilityTest, IVerificationTolerance
    {
        public VerificationRepeatabilityTest()
        {
            // Verification limits and results are set up front, so a new test has non-null limits
            // and NotApplicable results before any evaluation.
            InitialVerification = new NumberDisplay();
            InService = new NumberDisplay();

            AsFoundInitialVerificationResult = IndicationResult.NotApplicable;
            AsFoundInServiceResult = IndicationResult.NotApplicable;

            AsLeftInitialVerificationResult = IndicationResult.NotApplicable;
            AsLeftInServiceResult = IndicationResult.NotApplicable;
        }

        public NumberDisplay InitialVerification { get; set; }
        public NumberDisplay InService { get; set; }

        public IndicationResult AsFoundInitialVerificationResult { get; set; }
        public IndicationResult AsLeftInitialVerificationResult { get; set; }

        public IndicationResult AsFoundInServiceResult { get; set; }
        public IndicationResult AsLeftInServiceResult { get; set; }
    }

    [Serializable]
    public class RepeatabilityReading
    {
        public int TestPoint { get; set; }

        /// <summary>
        /// Distinct element names keep the as-found and as-left points apart in the XML, since both
        /// have the same type.
        /// </summary>
        [System.Xml.Serialization.XmlElement("RepeatabilityAsFound")]
        public RepeatabilityReadingPoint AsFound { get; set; }

        [System.Xml.Serialization.XmlElement("RepeatabilityAsLeft")]
        public RepeatabilityReadingPoint AsLeft { get; set; }

    }

    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(VerificationRepeatabilityReadingPoint))]
    public class RepeatabilityReadingPoint
    {
        public RepeatabilityReadingPoint()
        {
            // Value is created up front because Equals dereferences it; Additive and ValueOfLoad
            // start null.
            Value = new NumberDisplay();
        }

        public NumberDisplay Value { get; set; }

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Guid? PointId { get; set; }

        public bool NotPerformed { get; set; }

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Guid? ReplacedByPoint { get; set; }


        public NumberDisplay Additive { get; set; }

        public NumberDisplay ValueOfLoad { get; set; }


        public bool IsEuramet { get; set; }
        public bool OutsideEurametRange { get; set; }

        /// <summary>
        /// Confirm Time is ignored at de-serialization and handled separately as XmlElement
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTimeOffset ConfirmTime { get; set; }

        /// <summary>
        /// Confirm Time handled as XmlElement
        /// </summary>
        [System.Xml.Serialization.XmlElement("ConfirmTime")]
        public string ConfirmTimeSerialized
        {
            // Written in the round-trip "o" format, which keeps the offset; a time that was never
            // set is written as DateTimeOffset.MinValue.
            get { return ConfirmTime.ToString("o"); }

            set
            {
                DateTimeOffset confDate;
                // Null or unparsable text fails TryParse and leaves ConfirmTime at its earlier
                // value instead of throwing.
                if (DateTimeOffset.TryParse(value, out confDate))
                {
                    ConfirmTime = confDate;
                }
            }
        }

        /// <summary>
        /// An overload, not an override of object.Equals, so hash-based collections and the default
        /// equality do not use it. Only the actual value and NotPerformed are compared; PointId,
        /// the replacement, additive, load, EURAMET flags and confirm time are ignored.
        /// </summary>
        public virtual bool Equals(RepeatabilityReadingPoint other)
        {
            if (other == null)
            {
                return false;
            }

            // A missing Actual on either side is replaced by double.MaxValue. Two missing values
            // are therefore compared as the same number, while a missing value is compared against
            // a real reading as MaxValue.
            if (!(this.Value.Actual ?? (double?)double.MaxValue).AlmostEqual(other.Value.Actual ?? double.MaxValue))
            {
                return false;
            }

            if (NotPerformed != other.NotPerformed)
            {
                return false;
            }

            return true;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(VerificationRepeatabilityReadingPoint))]
    public class VerificationRepeatabilityReadingPoint : RepeatabilityReadingPoint
    {
        /// <summary>
        /// Adds the per-point outcome against the initial-verification and in-service limits.
        /// </summary>
        public IndicationResult InitialVerificationResult { get; set; }
        public IndicationResult InServiceResult { get; set; }
    }
}
