using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// This is used by the power user in the Gravimetric Weighing Instrument data entry assessment
    /// </summary>
    [Serializable]
    public class GwpTolerance
    {
        /// <summary>
        /// Weighing Accuracy Required
        /// </summary>
        public NumberDisplay RequiredWeighingAccuracy { get; set; }

        /// <summary>
        /// The Tolerance for the subtab
        /// </summary>
        public NumberDisplay Tolerance { get; set; }
        /// <summary>
        /// The tolerance result for the As Found Stage
        /// </summary>
        public IndicationResult AsFoundResult { get; set; }

        /// <summary>
        /// The Tolerance Result for the As Left Stage
        /// </summary>
        public IndicationResult AsLeftResult { get; set; }

        /// <summary>
        /// In the Grav Data Entry Assessement when the As Left test results were not entered the As Found test results are copied to As Left and vice versa if needed
        /// </summary>
        public void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            // The copy only fills a stage that is NVLD from one that holds a result; when both are
            // set, or both are NVLD, nothing changes.
            if (AsFoundResult == IndicationResult.Invalid && AsLeftResult != IndicationResult.Invalid)
            {
                AsFoundResult = AsLeftResult;
            }

            // This runs after the first check, but the two cases never both apply, because the
            // first needs AsLeftResult to be set and this one needs it to be NVLD.
            if (AsLeftResult == IndicationResult.Invalid && AsFoundResult != IndicationResult.Invalid)
            {
                AsLeftResult = AsFoundResult;
            }
        }

    }

    /// <summary>
    /// This holds the same As Found and As Left pair as GwpTolerance without its Tolerance value,
    /// and it fills them in the same way.
    /// </summary>
    [Serializable]
    public class GwpToleranceSummary
    {
        /// <summary>
        /// Weighing Accuracy Required
        /// </summary>
        public NumberDisplay RequiredWeighingAccuracy { get; set; }

        /// <summary>
        /// The tolerance result for the As Found Stage
        /// </summary>
        public IndicationResult AsFoundResult { get; set; }

        /// <summary>
        /// The Tolerance Result for the As Left Stage
        /// </summary>
        public IndicationResult AsLeftResult { get; set; }


        /// <summary>
        /// In the Grav Data Entry Assessement when the As Left test results were not entered the As Found test results are copied to As Left and vice versa if needed
        /// </summary>
        public void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            // The fill only goes one way: a stage that is NVLD takes the other stage's result, and
            // a result already set is never overwritten.
            if (AsFoundResult == IndicationResult.Invalid && AsLeftResult != IndicationResult.Invalid)
            {
                AsFoundResult = AsLeftResult;
            }

            if (AsLeftResult == IndicationResult.Invalid && AsFoundResult != IndicationResult.Invalid)
            {
                AsLeftResult = AsFoundResult;
            }
        }

    }
}
