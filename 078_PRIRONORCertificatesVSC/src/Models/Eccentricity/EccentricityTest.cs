/*
 * Describes one eccentricity test: its load and tolerance, the positions tested, an optional
 * platform image, and an as-found and as-left analysis that decides Passed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.VSC.Models.Eccentricity
{
    public class EccentricityTest
    {
        public EccentricityTest()
        {
            // Both members start non-null, so Passed can read Analysis on a new test. With both
            // analysis results null, the test passes.
            Positions = new List<EccentricityPosition>();
            Analysis = new TestResultAnalysis();
        }
        /// <summary>
        /// As-left analysis overrides as-found; a missing as-found result counts as not failed.
        /// </summary>
        public bool Passed {
            get {
                return Analysis.AsLeft != null ? Analysis.AsLeft.Result != IndicationResult.Fail : Analysis.AsFound?.Result != IndicationResult.Fail;
            }
        }
        public bool UseIndividualLoadCells { get; set; }
        public bool UseSectionPositions { get; set; }
        public bool UseMidSpanPositions { get; set; }
        public byte[] PlatformImage { get; set; }

        public int Position { get; set; }
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Tolerance { get; set; }

        /// <summary>
        /// XmlArray wraps all positions in one EccentricityPositions element, whereas the run's
        /// tests are written as repeated EccentricityTest elements without a wrapper.
        /// </summary>
        [XmlArray("EccentricityPositions")]
        public List<EccentricityPosition> Positions { get; set; }

        [XmlElement("EccentricityAnalysis")]
        public TestResultAnalysis Analysis { get; set; }
    }
}
