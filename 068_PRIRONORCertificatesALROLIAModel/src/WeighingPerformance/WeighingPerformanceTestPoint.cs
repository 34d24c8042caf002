/*
 * Pairs the as-found and as-left weighing performance readings for one test point.
 * WeighingPerformanceTest.Passed uses AsLeft when it is set.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance
{
    [Serializable]
    public class WeighingPerformanceTestPoint
    {
        public int TestPoint { get; set; }

        [XmlElement("WeighingPerformanceAsFoundReading")]
        public WeighingPerformanceReading AsFound { get; set; }

        [XmlElement("WeighingPerformanceAsLeftReading")]
        public WeighingPerformanceReading AsLeft { get; set; }
    }
}
