/*
 * Describes one error-of-indication test: method, applied weight and working standard, window and
 * range with a range result, window and scale uncertainties, the test points and an overall
 * result.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Utils;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.FLV.Models {
    [XmlRoot("ErrorOfIndicationTest")]
    [Serializable]
    public class ErrorOfIndicationTest {
        /// <summary>
        /// A new test begins with zero test points rather than a null list.
        /// </summary>
        public ErrorOfIndicationTest() {
            this.TestPoints = new List<ErrorOfIndicationReading>();
        }

        public FlvTestMethod ? Method { get; set; }
        public NumberDisplay WeightApplied { get; set; }
        public NumberDisplay WorkingStandardApplied { get; set; }
        public NumberDisplay Window { get; set; }
        public NumberDisplay Range { get; set; }

        public IndicationResult? RangeResult { get; set; }

        public NumberDisplay WindowUncertainty { get; set; }
        public NumberDisplay ScaleUncertainty { get; set; }

        [XmlArray("ErrorOfIndicationTestPoints")]
        public List<ErrorOfIndicationReading> TestPoints { get; set; }

        public IndicationResult ? Result { get; set; }

        public int? NumberOfPerformedTests { get; set; }

        /// <summary>
        /// Resets the inputs, the points and the result for a fresh test; TestPoints becomes null
        /// rather than empty, so it must be reassigned before points are added again.
        /// </summary>
        public void Clear() {
            Method = null;
            this.WeightApplied = null;
            Window = null;
            this.WindowUncertainty = null;
            this.WorkingStandardApplied = null;
            Range = null;
            this.ScaleUncertainty = null;
            TestPoints = null;
            Result = null;
            NumberOfPerformedTests = null;
        }
    }
}
