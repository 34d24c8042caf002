/*
 * Models a strain load test. It holds a list of test points, each with reference loads, the
 * weights applied, an as-found reading and an optional as-left reading. It also holds as-found and
 * as-left summary answers. Passed first checks each point's reading, then the summary answers,
 * preferring the as-left side when it exists. The Xml attributes fix the serialized element names,
 * so changing them changes the stored format.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models
{
    public class StrainLoadTest
    {
        public StrainLoadTest()
        {
            TestPoints = new List<StrainLoadTestPoint>();
        }

        [XmlArray("StrainLoadTestPoints")]
        public List<StrainLoadTestPoint> TestPoints { get; set; }

        [XmlElement("StrainAsFoundResults")]
        public StrainResults AsFoundResults { get; set; }

        [XmlElement("StrainAsLeftResults")]
        public StrainResults AsLeftResults { get; set; }

        /// <summary>
        /// Every point must be free of failures (a reading beyond its tolerance), using the as-left reading when present and
        /// otherwise the as-found one. A point with neither reading throws. Then the as-left
        /// results decide when they exist, otherwise as-found. The blanks option must equal 0 and
        /// sensitivity at max must be Pass. Any unanswered question gives false.
        /// </summary>
        public bool Passed
        {
            get
            {
                // A point with an as-left reading is judged only on it, so a point that failed as
                // found but passes as left counts as passing; an empty list passes this check.
                if (TestPoints.All(testpoint => testpoint.AsLeftStrainLoadReading != null ? testpoint.AsLeftStrainLoadReading.Result != IndicationResult.Fail : testpoint.AsFoundStrainLoadReading.Result != IndicationResult.Fail))
                {
                    // Once AsLeftResults exists, the as-found answers are never consulted, even
                    // when the as-left answers are incomplete.
                    if (AsLeftResults != null)
                    {
                        if (AsLeftResults.ScaleBlanksSTP18Option != null && AsLeftResults.ScaleBlanksSTP18Option.Value == 0)
                        {
                            if (AsLeftResults.SensitivityAtMax.HasValue)
                                return AsLeftResults.SensitivityAtMax.Value == PassFail.Pass;
                        }
                        return false;
                    }
                    else
                    {
                        if (AsFoundResults != null)
                        {
                            // Example: with no as-left results, an as-found blanks option of 0 and
                            // sensitivity Pass give true, while the same with sensitivity null
                            // gives false.
                            if (AsFoundResults.ScaleBlanksSTP18Option != null && AsFoundResults.ScaleBlanksSTP18Option.Value == 0)
                            {
                                if (AsFoundResults.SensitivityAtMax.HasValue)
                                    return AsFoundResults.SensitivityAtMax.Value == PassFail.Pass;
                            }
                        }
                        return false;
                    }
                }
                return false;
            }
        }
    }

    public class StrainLoadTestPoint
    {
        public int TestPoint { get; set; }
        public NumberDisplay ReferenceLoad { get; set; }
        public NumberDisplay WeightsApplied { get; set; }
        public NumberDisplay ReferenceLoadAsLeft { get; set; }
        public StrainLoadReading AsFoundStrainLoadReading { get; set; }
        public StrainLoadReading AsLeftStrainLoadReading { get; set; }
    }

    public class StrainLoadReading
    {
        public NumberDisplay Reading { get; set; }
        public NumberDisplay Deviation { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult Result { get; set; }
    }

    /// <summary>
    /// Summary answers for one side of the test; the text field sits beside the option and plays no
    /// part in Passed.
    /// </summary>
    public class StrainResults
    {
        public string ScaleBlanksSTP18Text { get; set; }
        public PassFail? ScaleBlanksSTP18Option { get; set; }
        public PassFail? SensitivityAtMax { get; set; }
    }
}
