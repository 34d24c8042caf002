/*
 * Holds a weighing performance test: the per-point as-found and as-left readings, NITP display
 * flags and the screen's substitution method. Passed is derived from the points rather than
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance
{
    [Serializable]
    public class WeighingPerformanceTest
    {
        #region Properties

        /// <summary>
        /// True when no point fails. Each point is judged by AsLeft.Result if AsLeft exists, else
        /// by AsFound.Result, so AsFound must then be set. A null Result counts as not failed, and
        /// an empty list gives true. With no setter, XmlSerializer does not write this value.
        /// </summary>
        public bool Passed
        {
            get
            {
                return
                    TestPoints.All(
                        testpoint =>
                            (testpoint.AsLeft != null
                                ? testpoint.AsLeft.Result != IndicationResult.Fail
                                : testpoint.AsFound.Result != IndicationResult.Fail));
            }
        }

        public bool DisplayNITPStatementAsFound { get; set; }

        public bool DisplayNITPStatementAsLeft { get; set; }

        /// <summary> The weighing performance screen's own method; the run's SubstitutionMethod is the test selection's. </summary>
        public SubstitutionMethodOptions? SubstitutionMethod { get; set; }

        [XmlArray("WeighingPerformanceTestPoints")]
        public List<WeighingPerformanceTestPoint> TestPoints { get; set; }

        #endregion

        #region Constructors

        public WeighingPerformanceTest()
        {
            TestPoints = new List<WeighingPerformanceTestPoint>();
        }

        #endregion
    }
}
