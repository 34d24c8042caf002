using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// One stroke of the burette: the zero point read (in ReadingValue), the maximal value read
    /// after the stroke, the dispensed (actual) value between them and its deviation.
    /// </summary>
    [Serializable]
    public class BuretteTestPointReading : TestPointReading
    {
        public BuretteTestPointReading()
        {
        }

        public BuretteTestPointReading(double? zeroPointValue, double? maximalValue, string readingValueFormatString)
            : base(zeroPointValue, readingValueFormatString, null, null, IndicationResult.Na)
        {
            MaximalValue = new NumberDisplay(maximalValue, readingValueFormatString);
            ActualValue = new NumberDisplay(null, readingValueFormatString);
        }

        public BuretteTestPointReading(double? zeroPointValue, double? maximalValue, double? actualValue,
                                       string readingValueFormatString, double? deviation, string deviationFormatString)
            : base(zeroPointValue, readingValueFormatString, null, null, IndicationResult.Na, deviation, deviationFormatString)
        {
            MaximalValue = new NumberDisplay(maximalValue, readingValueFormatString);
            ActualValue = new NumberDisplay(actualValue, readingValueFormatString);
        }

        private BuretteTestPointReading(BuretteTestPointReading other) : base(other)
        {
            if (other.MaximalValue != null)
                MaximalValue = other.MaximalValue.Clone() as NumberDisplay;
            if (other.ActualValue != null)
                ActualValue = other.ActualValue.Clone() as NumberDisplay;
        }

        public NumberDisplay MaximalValue { get; set; }

        public NumberDisplay ActualValue { get; set; }

        public override object Clone()
        {
            return new BuretteTestPointReading(this);
        }
    }
}
