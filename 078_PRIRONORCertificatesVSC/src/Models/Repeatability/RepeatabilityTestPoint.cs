/*
 * Models the repeatability test. A run holds a planned point count and one test, and the test
 * holds its readings, a single test load and tolerance, the maximum error and an uncertainty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.VSC.Models.Repeatability
{
    public class RepeatabilityTestPoint
    {
        public int TestPoint { get; set; }
        public NumberDisplay Reading { get; set; }
        public NumberDisplay Deviation { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult Result { get; set; }

        public RepeatabilityTestPoint()
        {

        }
    }

    public class RepeatabilityRun
    {
        public RepeatabilityRun()
        {
            Test = new RepeatabilityTest();
        }

        /// <summary>
        /// This planned count is kept apart from Test.TestPoints.
        /// </summary>
        public int TestPoints { get; set; }

        [XmlElement("RepeatabilityTest")]
        public RepeatabilityTest Test { get; set; }

    }

    public class RepeatabilityTest
    {
        public RepeatabilityTest()
        {
            TestPoints = new List<RepeatabilityTestPoint>();
        }

        [XmlArray("RepeatabilityTestPoints")]
        public List<RepeatabilityTestPoint> TestPoints { get; set; }

        public NumberDisplay MaximumError { get; set; }

        public NumberDisplay TestLoad { get; set; }

        public NumberDisplay Tolerance { get; set; }

        public bool Passed
        {
            get
            {
                // Passed ignores each point's Result and compares only MaximumError's actual value
                // with Tolerance through the LessThanOrAlmostEqual helper. Without a MaximumError
                // the test fails.
                return MaximumError != null && MaximumError.ActualValue.LessThanOrAlmostEqual(Tolerance);
            }
            // The empty setter lets XmlSerializer write Passed; any value read back is dropped,
            // and Passed is recomputed.
            set { }

        }

        public NumberDisplay Uncertainty { get; set; }
    }
}
