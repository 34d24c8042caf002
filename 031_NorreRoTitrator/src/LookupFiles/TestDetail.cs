/*
 * Named test with its test points and an optional percentage tolerance, serialized to XML with the
 * name as an attribute.
 */
using System.Collections.Generic;

namespace NorreRo.Titrator.LookupFiles
{
    [System.Xml.Serialization.XmlInclude(typeof(MeasuredValueTestDetail))]
    [System.Xml.Serialization.XmlInclude(typeof(PhSensorInputTestDetail))]
    public class TestDetail
    {
        public TestDetail()
        {
            // Starting with an empty list lets callers add test points without first checking for
            // null.
            TestPoints = new List<BaseTestPoint>();
        }

        [System.Xml.Serialization.XmlAttribute("name")]
        public string TestName { get; set; }

        /// <summary>
        /// Each point is written as a TestPoint element, with its concrete type resolved through
        /// BaseTestPoint's XmlInclude list.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("TestPoint", typeof(BaseTestPoint))]
        public List<BaseTestPoint> TestPoints { get; set; }

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public double? PercentageTolerance { get; set; }
    }
}
