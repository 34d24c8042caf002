using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml
{
    /// <summary>
    /// The tests of an ACC certificate as extract-acc-tests.xslt lays them out (the *.msxtests shape):
    /// the certificate's flags, its repeatability and eccentricity tests and its error of indication
    /// (linearity) tests with their readings per phase and the weights each used.
    /// </summary>
    [XmlRoot("AccTests", Namespace = "", IsNullable = false)]
    public class AccTests
    {
        [XmlAttribute]
        public string CertificateId { get; set; }

        /// <summary> The certificate used the substitution method. </summary>
        [XmlAttribute]
        public bool Substitution { get; set; }

        /// <summary> The balance was read in changeover display mode. </summary>
        [XmlAttribute]
        public bool Changeover { get; set; }

        [XmlAttribute]
        public bool UseCmv { get; set; }

        /// <summary> Smallest net weight; set only when the certificate knew it. </summary>
        [XmlAttribute]
        public decimal Snw { get; set; }

        [XmlIgnore]
        public bool SnwSpecified { get; set; }

        [XmlArrayItem("RepTest", IsNullable = false)]
        public RepeatabilityRepTest[] Repeatability { get; set; } = new RepeatabilityRepTest[0];

        [XmlArrayItem("EccTest", IsNullable = false)]
        public EccentricityEccTest[] Eccentricity { get; set; } = new EccentricityEccTest[0];

        public AccTestsLinearity Linearity { get; set; } = new AccTestsLinearity();
    }

    /// <summary> A value as the certificate shows it: the value and its display format. </summary>
    public class Numeric
    {
        [XmlAttribute]
        public decimal Actual { get; set; }

        [XmlAttribute]
        public string Format { get; set; }
    }

    /// <summary> One weight of a set that a test load used. </summary>
    public class TestWeight
    {
        [XmlAttribute]
        public string WeightSetNumber { get; set; }

        [XmlAttribute]
        public decimal Nominal { get; set; }

        [XmlAttribute]
        public string Uom { get; set; }

        [XmlAttribute]
        public decimal Conventional { get; set; }

        [XmlIgnore]
        public bool ConventionalSpecified { get; set; }
    }

    public class RepeatabilityRepTest
    {
        [XmlAttribute]
        public string Id { get; set; }

        public Numeric TestLoad { get; set; }

        public Numeric Cmv { get; set; }

        [XmlElement("Reading")]
        public RepeatabilityRepTestReading[] Readings { get; set; } = new RepeatabilityRepTestReading[0];

        [XmlElement("Weight")]
        public TestWeight[] Weights { get; set; } = new TestWeight[0];
    }

    public class RepeatabilityRepTestReading : Numeric
    {
        [XmlAttribute]
        public CertPhase Phase { get; set; }
    }

    public class EccentricityEccTest
    {
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary> The platform shape's name (Round, Square, ...). </summary>
        [XmlAttribute]
        public string Shape { get; set; }

        /// <summary> Where the load receptor stands: left, top, right or bottom. </summary>
        [XmlAttribute]
        public string Receptor { get; set; }

        [XmlAttribute]
        public bool UsesTare { get; set; }

        public Numeric TestLoad { get; set; }

        public Numeric Cmv { get; set; }

        [XmlElement("Reading")]
        public EccentricityEccTestReading[] Readings { get; set; } = new EccentricityEccTestReading[0];

        [XmlElement("Weight")]
        public TestWeight[] Weights { get; set; } = new TestWeight[0];
    }

    public class EccentricityEccTestReading : Numeric
    {
        [XmlAttribute]
        public CertPhase Phase { get; set; }

        /// <summary> The position on the platter the reading was taken at. </summary>
        [XmlAttribute]
        public int PlatterLoc { get; set; }
    }

    public class AccTestsLinearity
    {
        /// <summary> The certificate measured decreasing loads too. </summary>
        [XmlAttribute]
        public bool DecreasingMeasurements { get; set; }

        [XmlElement("LinTest")]
        public LinearityLinTest[] LinTest { get; set; } = new LinearityLinTest[0];
    }

    public class LinearityLinTest
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlElement("Point")]
        public LinearityLinTestPoint[] Points { get; set; } = new LinearityLinTestPoint[0];
    }

    public class LinearityLinTestPoint
    {
        [XmlAttribute]
        public bool IsDecreasing { get; set; }

        public Numeric TestLoad { get; set; }

        public Numeric Tare { get; set; }

        public Numeric Cmv { get; set; }

        /// <summary> The as-found indication; null when the point was not read as found. </summary>
        public Numeric AsFound { get; set; }

        /// <summary> The as-left indication; null when the point was not read as left. </summary>
        public Numeric AsLeft { get; set; }

        [XmlElement("Weight")]
        public TestWeight[] Weights { get; set; } = new TestWeight[0];
    }
}
