/*
 * Pairs the as-found and as-left eccentricity analysis results. Either may be null, and
 * EccentricityTest.Passed uses the as-left one whenever it is present.
 */
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace

namespace PRIRONOR.Certificates.VSC.Models.Eccentricity
{
    public class TestResultAnalysis
    {
        [XmlElement("EccentricityAnalysisResultAsFound")]
        public AnalysisResultReading AsFound { get; set; }
        [XmlElement("EccentricityAnalysisResultAsLeft")]
        public AnalysisResultReading AsLeft { get; set; }
    }
}
