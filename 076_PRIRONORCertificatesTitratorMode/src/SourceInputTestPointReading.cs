/*
 * Represents a sensor input reading that adds a negative reading, an optional measured value and a
 * target value, each as a formatted number. The short constructor derives the negative reading
 * from the zero point value. The full constructor takes the negative reading, the target, the
 * measured current and the average as separate values. The protected copy constructor clones each
 * of the three extra numbers after the base chain has copied the rest.
 */
using PRIRONOR.Certificates.Common.Models;
using System;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class SourceInputTestPointReading : SensorInputTestPointReading
    {
        public SourceInputTestPointReading()
        { }

        public SourceInputTestPointReading(double zeroPointValue,
                                           string readingValueFormatString,
                                           double? tolerance,
                                           string toleranceFormatString)
            : base(zeroPointValue, readingValueFormatString, tolerance, toleranceFormatString)
        {
           // The negative reading mirrors the zero point value in the reading format, so 1.5 gives
           // -1.5. MeasuredValue and TargetValue stay null on this path.
           this.NegativeReading = new NumberDisplay(-zeroPointValue, readingValueFormatString);
        }

        public SourceInputTestPointReading(double zeroPointValue,
                                      double negativeReadingValue,
                                      string readingValueFormatString,
                                      double targetValue,
                                      string targetValueStringFormat,
                                      double? tolerance,
                                      string toleranceFormatString,
                                      IndicationResult toleranceResult,
                                      double? average = null,
                                      string averageFormatString = null,
                                      double? measuredCurrent = null,
                                      string measuredCurrentFormatString = null) : 
            base(zeroPointValue, readingValueFormatString, tolerance, toleranceFormatString, toleranceResult, null, null, average, averageFormatString)
        {
            // The difference and its format are passed to the base as null, so Difference and
            // AbsDifference are never set for these readings. NegativeReading here is taken as
            // given, not derived from zeroPointValue.
            NegativeReading = new NumberDisplay(negativeReadingValue, readingValueFormatString);

            // Like Average, MeasuredValue is created only with a non-blank format, while
            // TargetValue below is always created.
            if(!string.IsNullOrWhiteSpace(measuredCurrentFormatString))
            {
                MeasuredValue = new NumberDisplay(measuredCurrent, measuredCurrentFormatString);
            }

            TargetValue = new NumberDisplay(targetValue, targetValueStringFormat);
        }

        protected SourceInputTestPointReading(SourceInputTestPointReading other) : base(other)
        {
            if(other.NegativeReading !=null)
                NegativeReading = other.NegativeReading.Clone() as NumberDisplay;

            if (other.MeasuredValue != null)
                MeasuredValue = other.MeasuredValue.Clone() as NumberDisplay;

            if (other.TargetValue != null)
                TargetValue = other.TargetValue.Clone() as NumberDisplay;
        }

        public NumberDisplay MeasuredValue { get; set; }

        public NumberDisplay TargetValue { get; set; }

        public NumberDisplay NegativeReading { get; set; }

        public override object Clone()
        {
            return new SourceInputTestPointReading(this);
        }
    }
}
