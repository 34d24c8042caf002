/*
 * Data model for error-of-indication tests, shaped for XmlSerializer in the same
 * run/test/reading/point layout as the other test kinds. Tare, test load and CMV live on each
 * reading rather than on the test, so they can differ per test point. Each reading point carries
 * uncertainty values alongside its value and deviation. Subclasses for process, manufacturer,
 * customer and verification add tolerances, means, linearity and sensitivity figures and results.
 * XmlInclude lists on the base types decide which subclasses the serializer accepts in base-typed
 * slots.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
    /// <summary>
    /// Pairs a tare with a load. No other type in this file refers to it, and neither value is
    /// created up front.
    /// </summary>
    public class ErrorOfIndicationPoint
    {
        #region Properties

        public NumberDisplay Tare { get; set; }

        public NumberDisplay Load { get; set; }

        #endregion Properties
    }

    public class ErrorOfIndicationRun
    {
        #region Properties

        /// <summary>
        /// Written as an ErrorOfIndicationTests wrapper; the list starts empty rather than null.
        /// </summary>
        [XmlArray("ErrorOfIndicationTests")]
        public List<ErrorOfIndicationTest> Tests { get; set; }

        /// <summary>
        /// One flag for the whole run. Nothing in these models derives it from the points' KFactor
        /// values, so it holds whatever was assigned.
        /// </summary>
        public bool AnyKFactorReplaced { get; set; }

        #region Constructors

        public ErrorOfIndicationRun()
        {
            Tests = new List<ErrorOfIndicationTest>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Lists the two test subclasses defined here so they are accepted in the base-typed Tests
    /// list.
    /// </summary>
    [XmlInclude(typeof(ManufacturerErrorOfIndicationTest))]
    [XmlInclude(typeof(ProcessErrorOfIndicationTest))]
    public class ErrorOfIndicationTest
    {
        #region Properties

        public int Order { get; set; }

        [XmlArray("ErrorOfIndicationReadings")]
        public List<ErrorOfIndicationReading> Readings { get; set; }

        #region Constructors

        public ErrorOfIndicationTest()
        {
            // Starting with an empty list means callers can add readings without a null check.
            Readings = new List<ErrorOfIndicationReading>();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class ProcessErrorOfIndicationTest : ErrorOfIndicationTest
    {
        #region Properties

        /// <summary>
        /// Summaries carry a required weighing accuracy with as-found and as-left results but no
        /// tolerance value. The per-reading tolerances are held on ProcessErrorOfIndicationReading
        /// instead.
        /// </summary>
        [XmlArray("ErrorOfIndicationToleranceSummary"), XmlArrayItem("ProcessErrorOfIndicationSummary")]
        public List<ProcessToleranceSummary> Tolerances { get; set; }

        #region Constructors

        public ProcessErrorOfIndicationTest()
        {
            Tolerances = new List<ProcessToleranceSummary>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Holds figures for the whole test rather than per reading. Only the two tolerance values are
    /// created by the constructor, so the means, deviations and results start unassigned.
    /// </summary>
    public class ManufacturerErrorOfIndicationTest : ErrorOfIndicationTest
    {
        #region Properties

        public NumberDisplay AsFoundMeanReading { get; set; }

        public NumberDisplay AsFoundMeanDifference { get; set; }

        public NumberDisplay AsLeftMeanReading { get; set; }

        public NumberDisplay AsLeftMeanDifference { get; set; }

        public bool IsAbsoluteMethod { get; set; }

        /// <summary>
        /// Linearity and sensitivity each follow the same pattern: an as-found and an as-left
        /// deviation, one shared tolerance, and one result per side.
        /// </summary>
        public NumberDisplay AsFoundLinearityDeviation { get; set; }
        public NumberDisplay AsLeftLinearityDeviation { get; set; }
        public NumberDisplay LinearityTolerance { get; set; }
        public IndicationResult AsFoundLinearityToleranceResult { get; set; }
        public IndicationResult AsLeftLinearityToleranceResult { get; set; }
        public NumberDisplay AsFoundSensitivityDeviation { get; set; }
        public NumberDisplay AsLeftSensitivityDeviation { get; set; }
        public NumberDisplay SensitivityTolerance { get; set; }
        public IndicationResult AsFoundSensitivityToleranceResult { get; set; }
        public IndicationResult AsLeftSensitivityToleranceResult { get; set; }

        #region Constructors

        public ManufacturerErrorOfIndicationTest()
        {
            LinearityTolerance = new NumberDisplay();
            SensitivityTolerance = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// All four reading subclasses are listed, so any of them can sit in a test's Readings list
    /// regardless of which test subclass owns it.
    /// </summary>
    [XmlInclude(typeof(ProcessErrorOfIndicationReading))]
    [XmlInclude(typeof(CustomerErrorOfIndicationReading))]
    [XmlInclude(typeof(VerificationErrorOfIndicationReading))]
    [XmlInclude(typeof(ManufacturerErrorOfIndicationReading))]
    public class ErrorOfIndicationReading
    {
        #region Properties

        public int TestPoint { get; set; }

        /// <summary>
        /// Not created by the constructor, unlike TestLoad and Cmv, so it stays unassigned unless
        /// set.
        /// </summary>
        public NumberDisplay Tare { get; set; }

        public NumberDisplay TestLoad { get; set; }

        public NumberDisplay Cmv { get; set; }

        /// <summary>
        /// Typed as the base point so any included point subclass can be stored; neither side is
        /// created up front.
        /// </summary>
        [XmlElement("ErrorOfIndicationAsFound")]
        public ErrorOfIndicationReadingPoint AsFound { get; set; }

        [XmlElement("ErrorOfIndicationAsLeft")]
        public ErrorOfIndicationReadingPoint AsLeft { get; set; }

        public bool IsEuramet { get; set; }

        public bool IsAnnex { get; set; }

        #region Constructors

        public ErrorOfIndicationReading()
        {
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class ProcessErrorOfIndicationReading : ErrorOfIndicationReading
    {
        #region Properties

        /// <summary>
        /// Per-reading tolerance entries, written as ProcessErrorOfIndicationTolerance inside
        /// ErrorOfIndicationTolerances.
        /// </summary>
        [XmlArray("ErrorOfIndicationTolerances"), XmlArrayItem("ProcessErrorOfIndicationTolerance")]
        public List<ProcessTolerance> Tolerances { get; set; }

        public bool IsInFirstSet { get; set; }

        #region Constructors

        public ProcessErrorOfIndicationReading()
        {
            Tolerances = new List<ProcessTolerance>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Tolerance is created by the constructor, so it is never unassigned on a new reading.
    /// </summary>
    public class CustomerErrorOfIndicationReading : ErrorOfIndicationReading, IHasTolerance
    {
        #region Properties

        public NumberDisplay Tolerance { get; set; }

        #region Constructors

        public CustomerErrorOfIndicationReading()
        {
            Tolerance = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Has no constructor, so both limit values start unassigned.
    /// </summary>
    public class VerificationErrorOfIndicationReading : ErrorOfIndicationReading
    {
        #region Properties

        public NumberDisplay InitialVerification { get; set; }

        public NumberDisplay InService { get; set; }

        #endregion Properties
    }

    public class ManufacturerErrorOfIndicationReading : ErrorOfIndicationReading
    {
        #region Properties

        /// <summary>
        /// The two flags are independent booleans; nothing here prevents both being true, or both
        /// false, on the same reading.
        /// </summary>
        public bool IsLinearity { get; set; }
        public bool IsSensitivity { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Lists three point subclasses; a reading point without a subclass is stored as the base type.
    /// </summary>
    [XmlInclude(typeof(ManufacturerErrorOfIndicationReadingPoint))]
    [XmlInclude(typeof(CustomerErrorOfIndicationReadingPoint))]
    [XmlInclude(typeof(VerificationErrorOfIndicationReadingPoint))]
    public class ErrorOfIndicationReadingPoint
    {
        #region Properties

        /// <summary>
        /// Only Value is created by the constructor; Deviation, the uncertainties and KFactor start
        /// unassigned.
        /// </summary>
        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }

        public NumberDisplay NonExpandedUncertainty { get; set; }

        public NumberDisplay KFactor { get; set; }

        public NumberDisplay ExpandedUncertainty { get; set; }

        #region Constructors

        public ErrorOfIndicationReadingPoint()
        {
            Value = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class ManufacturerErrorOfIndicationReadingPoint : ErrorOfIndicationReadingPoint
    {
        #region Properties

        /// <summary>
        /// Adds a per-point difference and a mean difference, alongside the test-level means held
        /// on ManufacturerErrorOfIndicationTest.
        /// </summary>
        public NumberDisplay Difference { get; set; }
        public NumberDisplay MeanDifference { get; set; }

        #endregion Properties
    }

    public class CustomerErrorOfIndicationReadingPoint : ErrorOfIndicationReadingPoint
    {
        #region Properties

        public IndicationResult ToleranceResult { get; set; }

        #endregion Properties
    }

    public class VerificationErrorOfIndicationReadingPoint : ErrorOfIndicationReadingPoint
    {
        #region Properties

        /// <summary>
        /// Verification points replace the base deviation-only view with load-related values and
        /// two separate results, one per limit kind.
        /// </summary>
        public NumberDisplay Additive { get; set; }

        public NumberDisplay ValueOfLoad { get; set; }

        public IndicationResult InitialVerificationResult { get; set; }

        public IndicationResult InServiceResult { get; set; }

        #endregion Properties
    }
}
