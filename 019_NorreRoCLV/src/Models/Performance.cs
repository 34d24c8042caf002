/*
 * Records a scale's performance checks twice, as found and as left, each as a set of nullable
 * pass/fail answers, along with the ids of the screens they came from. Either set reports Passed
 * unless one of its answers is explicitly Fail.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.CLV.Models
{
    public class Performance
    {
        public Performance()
        {
            PerformanceScreenIds = new List<int>();
        }
        
        public PerformanceResults PerformanceAsFound { get; set; }
        public PerformanceResults PerformanceAsLeft { get; set; }

        /// <summary>
        /// XmlArrayItem makes each id serialize as a PerformanceScreenId element, so changing it
        /// changes the stored XML.
        /// </summary>
        [XmlArrayItem("PerformanceScreenId")]
        public List<int> PerformanceScreenIds { get; set; }

        public class PerformanceResults
        {
            public PassFail? MotionDetection { get; set; }
            public PassFailNA? DisturbanceTest { get; set; }
            public PassFailNA? TryToZero { get; set; }
            public PassFailNA? TryToTare { get; set; }
            public PassFailNA? TryToPrint { get; set; }

            public bool Passed
            {
                get
                {
                    // A null answer compares unequal to Fail, so unanswered checks, like NA ones,
                    // never fail the set; a set with nothing answered passes.
                    return MotionDetection != PassFail.Fail
                           && DisturbanceTest != PassFailNA.Fail
                           && TryToZero != PassFailNA.Fail
                           && TryToTare != PassFailNA.Fail
                           && TryToPrint != PassFailNA.Fail;
                }
            }
        }

    }
}
