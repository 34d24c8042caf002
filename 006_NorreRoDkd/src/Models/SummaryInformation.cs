/*
 * Plain result holders for process evaluation. ProcessSummaryInformation collects as-found and
 * as-left results per test kind, an overall pair, and one NaExists flag per test kind.
 * ProcessTolerance and ProcessToleranceSummary are the per-reading and per-test entries used in
 * the process test lists. None of the types has a constructor, so no value is created up front.
 */
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dkd.Models
{
    public class ProcessSummaryInformation
    {
        #region Properties

        public IndicationResult AsFoundEccentricityResult { get; set; }

        public IndicationResult AsLeftEccentricityResult { get; set; }

        public IndicationResult AsFoundErrorOfIndicationResult { get; set; }

        public IndicationResult AsLeftErrorOfIndicationResult { get; set; }

        public IndicationResult AsFoundRepeatabilityResult { get; set; }

        public IndicationResult AsLeftRepeatabilityResult { get; set; }

        public IndicationResult AsFoundResult { get; set; }

        public IndicationResult AsLeftResult { get; set; }

        public bool EccentricityNaExists { get; set; }

        public bool RepeatabilityNaExists { get; set; }

        public bool ErrorOfIndicationNaExists { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Per-entry tolerance: a required weighing accuracy, the tolerance derived for it, and a
    /// result for each side.
    /// </summary>
    public class ProcessTolerance
    {
        #region Properties

        public NumberDisplay RequiredWeighingAccuracy { get; set; }

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult AsFoundResult { get; set; }

        public IndicationResult AsLeftResult { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Same as ProcessTolerance without the tolerance value; process error-of-indication tests use
    /// it for their test-level summaries.
    /// </summary>
    public class ProcessToleranceSummary
    {
        #region Properties

        public NumberDisplay RequiredWeighingAccuracy { get; set; }

        public IndicationResult AsFoundResult { get; set; }

        public IndicationResult AsLeftResult { get; set; }

        #endregion Properties
    }
}
