using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// Generator current reading: the voltage read over the resistor and the current it gives,
    /// beside the reading, tolerance and deviation of the base reading.
    /// </summary>
    [Serializable]
    public class GeneratorCurrentTestPointReading : TestPointReading
    {
        public GeneratorCurrentTestPointReading()
        {
        }

        public GeneratorCurrentTestPointReading(double? readingValue,
                                                double? voltageReading,
                                                string readingValueFormatString,
                                                double? tolerance,
                                                string toleranceFormatString,
                                                IndicationResult toleranceResult,
                                                double? difference,
                                                string differenceStringFormat,
                                                double? currentValue,
                                                string currentValueFormatString)
            : base(readingValue, readingValueFormatString, tolerance, toleranceFormatString, toleranceResult, difference, differenceStringFormat)
        {
            VoltageReading = new NumberDisplay(voltageReading, readingValueFormatString);
            CurrentValue = new NumberDisplay(currentValue, currentValueFormatString);
        }

        private GeneratorCurrentTestPointReading(GeneratorCurrentTestPointReading other) : base(other)
        {
            if (other.VoltageReading != null)
                VoltageReading = other.VoltageReading.Clone() as NumberDisplay;
            if (other.CurrentValue != null)
                CurrentValue = other.CurrentValue.Clone() as NumberDisplay;
        }

        public NumberDisplay VoltageReading { get; set; }

        public NumberDisplay CurrentValue { get; set; }

        public override object Clone()
        {
            return new GeneratorCurrentTestPointReading(this);
        }
    }
}
