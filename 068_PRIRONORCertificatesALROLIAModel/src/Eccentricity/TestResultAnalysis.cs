/*
 * Pairs the as-found and as-left eccentricity summaries; both start null, and
 * EccentricityTest.Passed checks AsLeft before AsFound.
 */
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ALROLIA.Models.Eccentricity
{
    [System.Serializable()]
    public class TestResultAnalysis
    {
        [XmlElement("EccentricityAnalysisResultAsFound")]
        public AnalysisResultReading AsFound { get; set; }
        [XmlElement("EccentricityAnalysisResultAsLeft")]
        public AnalysisResultReading AsLeft { get; set; }
    }
}
