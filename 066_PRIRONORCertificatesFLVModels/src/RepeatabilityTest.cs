/*
 * Describes one repeatability test: method, applied weight, MPE, range with its result, point
 * count, readings and an overall result; a new test starts with an empty readings list.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.FLV.Models {
    [System.Serializable]
    public class RepeatabilityTest {
        public RepeatabilityTest() {
            this.TestPoints = new List<RepeatabilityReading>();
        }

        public FlvTestMethod ? Method { get; set; }

        public NumberDisplay WeightApplied { get; set; }

        public NumberDisplay MPE { get; set; }

        public NumberDisplay Range { get; set; }

        public IndicationResult? RangeResult { get; set; }

        public int NumOfPoints { get; set; }

        [XmlArray("RepeatabilityTestPoints")]
        public List<RepeatabilityReading> TestPoints { get; set; }

        public IndicationResult? Result { get; set; }

        public int? NumberOfPerformedTests { get; set; }

        /// <summary>
        /// Resets every property, RangeResult included; TestPoints becomes null instead of empty,
        /// so assign a new list before adding points, and NumOfPoints returns to 0.
        /// </summary>
        public void Clear() {
            this.Method = null;
            this.WeightApplied = null;
            this.MPE = null;
            this.Range = null;
            this.RangeResult = null;
            this.NumOfPoints = 0;
            this.TestPoints = null;
            this.Result = null;
            this.NumberOfPerformedTests = null;
        }
    }
}
