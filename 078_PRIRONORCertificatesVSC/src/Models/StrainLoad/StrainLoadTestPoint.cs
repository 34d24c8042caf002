/*
 * Models the strain load test: a run with a planned point count and one test, whose points each
 * record the reference load, weights applied, reading, deviation, tolerance and a stored result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.VSC.Models.StrainLoad
{
    public class StrainLoadTestPoint
    {
        public int TestPoint { get; set; }

        public NumberDisplay ReferenceLoad { get; set; }
        public NumberDisplay WeightsApplied { get; set; }
        public NumberDisplay Reading { get; set; }
        public NumberDisplay Deviation { get; set; }
        public NumberDisplay Tolerance { get; set; }

        public IndicationResult Result { get; set; }

        public StrainLoadTestPoint()
        {
        }
    }


    public class StrainLoadRun
    {
        public StrainLoadRun()
        {
            Test = new StrainLoadTest();
        }

        /// <summary>
        /// This planned count is kept apart from Test.TestPoints.
        /// </summary>
        public int TestPoints { get; set; }

        [XmlElement("StrainLoadTest")]
        public StrainLoadTest Test { get; set; }
    }

    public class StrainLoadTest
    {
        public StrainLoadTest()
        {
            TestPoints = new List<StrainLoadTestPoint>();
        }

        [XmlArray("StrainLoadTestPoints")]
        public List<StrainLoadTestPoint> TestPoints { get; set; }

        public bool Passed
        {
            // A point fails the test only when its stored Result is Fail, and an empty list
            // passes. Result is not nullable here, so every point carries some value.
            get { return TestPoints.All(testpoint => testpoint.Result != IndicationResult.Fail); }
        }

    }
}
