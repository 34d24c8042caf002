/*
 * Data model for eccentricity tests, shaped for XmlSerializer. A run holds tests, each test holds
 * one reading per test point, and each reading holds an as-found and an as-left point. Process,
 * manufacturer, customer and verification subclasses of the test and of the point add tolerances,
 * deviations and pass/fail results. The XmlInclude attributes on the base types let those
 * subclasses be stored in base-typed lists and properties and round-trip through XML. Constructors
 * create the lists and some NumberDisplay values up front; everything else stays unassigned until
 * set.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
    public class EccentricityRun
    {
        #region Properties

        /// <summary>
        /// Written as an EccentricityTests wrapper with one element per test; the constructor
        /// creates the list, so a new run starts with an empty list rather than null.
        /// </summary>
        [XmlArray("EccentricityTests")]
        public List<EccentricityTest> Tests { get; set; }

        #region Constructors

        public EccentricityRun()
        {
            Tests = new List<EccentricityTest>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// XmlSerializer rejects a subclass instance found in a base-typed slot unless that subclass is
    /// listed here; the four entries cover every test subclass in this file.
    /// </summary>
    [XmlInclude(typeof(ProcessEccentricityTest))]
    [XmlInclude(typeof(ManufacturerEccentricityTest))]
    [XmlInclude(typeof(CustomerEccentricityTest))]
    [XmlInclude(typeof(VerificationEccentricityTest))]
    public class EccentricityTest
    {
        #region Properties

        /// <summary>
        /// Kept as free text; nothing in this model restricts it to a fixed set of shapes.
        /// </summary>
        public string PlatterShape { get; set; }

        public int Order { get; set; }

        public NumberDisplay TestLoad { get; set; }

        public NumberDisplay Cmv { get; set; }

        public bool UsesTare { get; set; }

        [XmlArray("EccentricityReadings")]
        public List<EccentricityReading> Readings { get; set; }

        public bool IsEuramet { get; set; }

        public bool IsAnnex { get; set; }

        public NumberDisplay AsFoundMaxDeviation { get; set; }

        public NumberDisplay AsLeftMaxDeviation { get; set; }

        #region Constructors

        public EccentricityTest()
        {
            Readings = new List<EccentricityReading>();

            TestLoad = new NumberDisplay();

            Cmv = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class ProcessEccentricityTest : EccentricityTest
    {
        #region Properties

        /// <summary>
        /// Each entry is written as ProcessEccentricityTolerance inside EccentricityTolerances. One
        /// test can carry several tolerances, each with its own as-found and as-left result.
        /// </summary>
        [XmlArray("EccentricityTolerances"), XmlArrayItem("ProcessEccentricityTolerance")]
        public List<ProcessTolerance> Tolerances { get; set; }

        #region Constructors

        public ProcessEccentricityTest()
        {
            Tolerances = new List<ProcessTolerance>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Only Tolerance is created by the constructor; the deviation values inherited from the base
    /// remain unassigned.
    /// </summary>
    public class ManufacturerEccentricityTest : EccentricityTest, IHasTolerance
    {
        #region Properties

        public NumberDisplay Tolerance { get; set; }

        #region Constructors

        public ManufacturerEccentricityTest()
        {
            Tolerance = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class CustomerEccentricityTest : EccentricityTest, IHasTolerance
    {
        #region Properties

        public NumberDisplay Tolerance { get; set; }

        #region Constructors

        public CustomerEccentricityTest()
        {
            Tolerance = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Has no constructor, so its limits, results and deviations from load start unassigned while
    /// the base constructor still creates Readings, TestLoad and Cmv.
    /// </summary>
    public class VerificationEccentricityTest : EccentricityTest
    {
        #region Properties

        public NumberDisplay InitialVerification { get; set; }

        public NumberDisplay InService { get; set; }

        public IndicationResult AsFoundInitialVerificationResult { get; set; }

        public IndicationResult AsFoundInServiceResult { get; set; }

        public IndicationResult AsLeftInitialVerificationResult { get; set; }

        public IndicationResult AsLeftInServiceResult { get; set; }

        public NumberDisplay AsFoundMaxDeviationFromLoad { get; set; }

        public NumberDisplay AsLeftMaxDeviationFromLoad { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// AsFound and AsLeft are not created up front, so either side may be absent. They are typed as
    /// the base point so any included point subclass can be stored.
    /// </summary>
    public class EccentricityReading
    {
        #region Properties

        public int TestPoint { get; set; }

        [XmlElement("EccentricityAsFound")]
        public EccentricityReadingPoint AsFound { get; set; }

        [XmlElement("EccentricityAsLeft")]
        public EccentricityReadingPoint AsLeft { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Lists the point subclasses so they can sit in a reading's AsFound and AsLeft.
    /// </summary>
    [XmlInclude(typeof(ManufacturerEccentricityReadingPoint))]
    [XmlInclude(typeof(CustomerEccentricityReadingPoint))]
    [XmlInclude(typeof(VerificationEccentricityReadingPoint))]
    public class EccentricityReadingPoint
    {
        #region Properties

        public NumberDisplay Value { get; set; }

        /// <summary>
        /// Unlike Value, not created by the constructor.
        /// </summary>
        public NumberDisplay Deviation { get; set; }

        #region Constructors

        public EccentricityReadingPoint()
        {
            Value = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Same shape as CustomerEccentricityReadingPoint, but kept as a separate type so the XML type
    /// marker records which kind of test produced the point.
    /// </summary>
    public class ManufacturerEccentricityReadingPoint : EccentricityReadingPoint
    {
        #region Properties

        public IndicationResult ToleranceResult { get; set; }

        #endregion Properties
    }

    public class CustomerEccentricityReadingPoint : EccentricityReadingPoint
    {
        #region Properties

        public IndicationResult ToleranceResult { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Adds load-related values and two separate results, one per limit kind, on top of the base
    /// value and deviation.
    /// </summary>
    public class VerificationEccentricityReadingPoint : EccentricityReadingPoint
    {
        #region Properties

        public NumberDisplay DeviationFromLoad { get; set; }

        public NumberDisplay Additive { get; set; }

        public NumberDisplay ValueOfLoad { get; set; }

        public IndicationResult InitialVerificationResult { get; set; }

        public IndicationResult InServiceResult { get; set; }

        #endregion Properties
    }
}
