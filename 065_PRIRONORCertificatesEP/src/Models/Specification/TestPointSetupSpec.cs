/*
 * Base test point with a position, a load and an optional tare; the XmlInclude attributes let
 * XmlSerializer write and read both derived point types.
 */
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    [XmlInclude(typeof(RepeatabilityTestPointSpec))]
    [XmlInclude(typeof(EccentricityTestPointSpec))]
    public class TestPointSetupSpec
    {
        public int Position { get; set; }

        public TestLoadSpec Load { get; set; }

        public decimal? Tare { get; set; }
    }
}
