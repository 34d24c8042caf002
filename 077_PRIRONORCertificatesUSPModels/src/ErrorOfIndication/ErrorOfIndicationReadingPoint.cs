/*
 * The as-found or as-left outcome at one error-of-indication point: reading, deviation,
 * uncertainty figures and tolerance result. Only Value is created up front, and the rest start
 * null; SaveSummaryInformation reads ToleranceResult from the last reading when no sensitivity
 * test is selected.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.ErrorOfIndication
{
    public class ErrorOfIndicationReadingPoint
    {
        public ErrorOfIndicationReadingPoint()
        {
            Value = new NumberDisplay();
        }

        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }

        public NumberDisplay NonExpandedUncertainty { get; set; }

        public NumberDisplay KFactor { get; set; }

        public NumberDisplay ExpandedUncertainty { get; set; }

        public IndicationResult ToleranceResult { get; set; }
    }
}
