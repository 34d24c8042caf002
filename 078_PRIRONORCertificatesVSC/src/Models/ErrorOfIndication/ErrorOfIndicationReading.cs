/*
 * Models the error-of-indication test. A run holds the planned increasing and decreasing point
 * counts and one test, the test holds its points, and each point holds an as-found and an as-left
 * reading. Pass or fail is derived from the readings' results rather than stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.VSC.Models.ErrorOfIndication
{
    public class ErrorOfIndicationReading
    {
        public NumberDisplay Reading { get; set; }
        public NumberDisplay Deviation { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult? Result { get; set; }

        public ErrorOfIndicationReading()
        {
        }
    }

    public class ErrorOfIndicationRun
    {
        public ErrorOfIndicationRun()
        {
            Test = new ErrorOfIndicationTest();
        }
        /// <summary>
        /// These counts are kept apart from Test.TestPoints, and nothing here keeps them in step
        /// with that list.
        /// </summary>
        public int IncreasingTestPoints { get; set; }
        public bool PerformDecreasing { get; set; }
        public int DecreasingTestPoints { get; set; }

        [XmlElement("ErrorOfIndicationTest")]
        public ErrorOfIndicationTest Test { get; set; }
    }


    public class ErrorOfIndicationTest
    {
        public ErrorOfIndicationTest()
        {
            TestPoints = new List<ErrorOfIndicationTestPoint>();
        }

        [XmlArray("ErrorOfIndicationTestPoints")]
        public List<ErrorOfIndicationTestPoint> TestPoints { get; set; }

        public bool Passed
        {

            // Each point is judged by its as-left reading when present, otherwise by its as-found
            // one. A point passes unless that result is Fail, so a null result passes, and an
            // empty list passes too.
            get { return TestPoints.All(testpoint => testpoint.AsLeft != null ? testpoint.AsLeft.Result != IndicationResult.Fail : testpoint.AsFound.Result != IndicationResult.Fail); }
        }
    }

    public class ErrorOfIndicationTestPoint
    {
        public int TestPoint { get; set; }
        /// <summary>
        /// IsDecreasing marks the points of the decreasing half, so both halves share one list.
        /// </summary>
        public bool IsDecreasing { get; set; }

        public NumberDisplay TestLoad { get; set; }

        [XmlElement("ErrorOfIndicationAsFoundReading")]
        public ErrorOfIndicationReading AsFound { get; set; }
        [XmlElement("ErrorOfIndicationAsLeftReading")]
        public ErrorOfIndicationReading AsLeft { get; set; }

    }
}
