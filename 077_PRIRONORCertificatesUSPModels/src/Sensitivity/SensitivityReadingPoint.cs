/*
 * The as-found or as-left sensitivity reading: value, deviation and the resulting
 * IndicationResult. The constructor creates Value and Deviation, and DeviationResult is what
 * SaveSummaryInformation copies into the summary.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.Sensitivity
{
    public class SensitivityReadingPoint
    {
        public SensitivityReadingPoint()
        {
            Value = new NumberDisplay();
            Deviation = new NumberDisplay();
        }

        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }

        public IndicationResult DeviationResult { get; set; }
    }
}
