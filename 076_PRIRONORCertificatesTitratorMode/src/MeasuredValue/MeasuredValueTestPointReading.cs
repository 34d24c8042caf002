using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredValue
{
    /// <summary>
    /// One reading of the measured value test: the reference (balance) value and the value the
    /// titrator's series gave.
    /// </summary>
    [Serializable]
    public class MeasuredValueTestPointReading : BaseTestPointReading
    {
        public MeasuredValueTestPointReading()
        {
            ReferenceValue = new NumberDisplay();
            SeriesValue = new NumberDisplay();
        }

        private MeasuredValueTestPointReading(MeasuredValueTestPointReading other)
        {
            ReferenceValue = other.ReferenceValue?.Clone() as NumberDisplay;
            SeriesValue = other.SeriesValue?.Clone() as NumberDisplay;
        }

        public NumberDisplay ReferenceValue { get; set; }

        public NumberDisplay SeriesValue { get; set; }

        public override object Clone()
        {
            return new MeasuredValueTestPointReading(this);
        }
    }
}
