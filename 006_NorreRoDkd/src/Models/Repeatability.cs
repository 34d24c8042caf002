/*
 * Data model for repeatability tests, shaped for XmlSerializer in the same run/test/reading/point
 * layout as the other test kinds. Each test holds one test load and CMV shared by all its
 * readings, plus an as-found and an as-left standard deviation. Reading points hold only a value;
 * the verification point adds load-related values. Process, manufacturer, customer and
 * verification test subclasses add tolerances, extra deviations and results. Constructors create
 * the lists and the shared load values up front.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
    public class RepeatabilityRun
    {
        #region Properties

        /// <summary>
        /// Written as a RepeatabilityTests wrapper; the list starts empty rather than null.
        /// </summary>
        [XmlArray("RepeatabilityTests")]
        public List<RepeatabilityTest> Tests { get; set; }

        #region Constructors

        public RepeatabilityRun()
        {
            Tests = new List<RepeatabilityTest>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Lists all four test subclasses so each can be stored in the base-typed Tests list.
    /// </summary>
    [XmlInclude(typeof(ProcessRepeatabilityTest))]
    [XmlInclude(typeof(ManufacturerRepeatabilityTest))]
    [XmlInclude(typeof(CustomerRepeatabilityTest))]
    [XmlInclude(typeof(VerificationRepeatabilityTest))]
    public class RepeatabilityTest
    {
        #region Properties

        public int Order { get; set; }

        public NumberDisplay TestLoad { get; set; }

        public NumberDisplay Cmv { get; set; }

        [XmlArray("RepeatabilityReadings")]
        public List<RepeatabilityReading> Readings { get; set; }

        /// <summary>
        /// Not created by the constructor; they stay unassigned until set.
        /// </summary>
        public NumberDisplay AsFoundSd { get; set; }

        public NumberDisplay AsLeftSd { get; set; }

        public bool IsEuramet { get; set; }

        public bool IsAnnex { get; set; }

        #region Constructors

        public RepeatabilityTest()
        {
            Readings = new List<RepeatabilityReading>();

            TestLoad = new NumberDisplay();

            Cmv = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class ProcessRepeatabilityTest : RepeatabilityTest
    {
        #region Properties

        /// <summary>
        /// Each entry is written as ProcessRepeatabilityTolerance inside RepeatabilityTolerances,
        /// with its own as-found and as-left result.
        /// </summary>
        [XmlArray("RepeatabilityTolerances"), XmlArrayItem("ProcessRepeatabilityTolerance")]
        public List<ProcessTolerance> Tolerances { get; set; }

        /// <summary>
        /// Kept as separate flags so the as-found and as-left evaluations can differ.
        /// </summary>
        public bool AsFoundIs4DRuleApplied { get; set; }

        public bool AsLeftIs4DRuleApplied { get; set; }

        #region Constructors

        public ProcessRepeatabilityTest()
        {
            Tolerances = new List<ProcessTolerance>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Holds a second pair of standard deviations separate from the inherited AsFoundSd and
    /// AsLeftSd, each with its own tolerance result.
    /// </summary>
    public class ManufacturerRepeatabilityTest : RepeatabilityTest, IHasTolerance
    {
        #region Properties

        public NumberDisplay Tolerance { get; set; }

        public NumberDisplay AsFoundManufacturerSd { get; set; }

        public NumberDisplay AsLeftManufacturerSd { get; set; }

        public IndicationResult AsFoundToleranceResult { get; set; }

        public IndicationResult AsLeftToleranceResult { get; set; }

        #region Constructors

        public ManufacturerRepeatabilityTest()
        {
            Tolerance = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Same as the manufacturer test but without the extra standard deviations.
    /// </summary>
    public class CustomerRepeatabilityTest : RepeatabilityTest, IHasTolerance
    {
        #region Properties

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult AsFoundToleranceResult { get; set; }

        public IndicationResult AsLeftToleranceResult { get; set; }

        #region Constructors

        public CustomerRepeatabilityTest()
        {
            Tolerance = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Has no constructor, so its limits, results and maximum deviations start unassigned while the
    /// base still creates Readings, TestLoad and Cmv.
    /// </summary>
    public class VerificationRepeatabilityTest : RepeatabilityTest
    {
        #region Properties

        public NumberDisplay InitialVerification { get; set; }

        public IndicationResult AsFoundInitialVerificationResult { get; set; }

        public IndicationResult AsLeftInitialVerificationResult { get; set; }

        public NumberDisplay InService { get; set; }

        public IndicationResult AsFoundInServiceResult { get; set; }

        public IndicationResult AsLeftInServiceResult { get; set; }

        public NumberDisplay AsFoundMaxDeviation { get; set; }

        public NumberDisplay AsLeftMaxDeviation { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// AsFound and AsLeft are not created up front and are typed as the base point.
    /// </summary>
    public class RepeatabilityReading
    {
        #region Properties

        public int TestPoint { get; set; }

        [XmlElement("RepeatabilityAsFound")]
        public RepeatabilityReadingPoint AsFound { get; set; }

        [XmlElement("RepeatabilityAsLeft")]
        public RepeatabilityReadingPoint AsLeft { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Only this subclass is listed, so AsFound and AsLeft accept just the base point and the
    /// verification point when serialized.
    /// </summary>
    [XmlInclude(typeof(VerificationRepeatabilityReadingPoint))]
    public class RepeatabilityReadingPoint
    {
        #region Properties

        public NumberDisplay Value { get; set; }

        #region Constructors

        public RepeatabilityReadingPoint()
        {
            Value = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class VerificationRepeatabilityReadingPoint : RepeatabilityReadingPoint
    {
        #region Properties

        public NumberDisplay Additive { get; set; }

        public NumberDisplay ValueOfLoad { get; set; }

        #endregion Properties
    }
}
