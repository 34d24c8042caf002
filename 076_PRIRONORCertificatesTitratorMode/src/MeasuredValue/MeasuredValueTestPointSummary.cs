using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredValue
{
    /// <summary>
    /// Averages and deviations of one measured value point's readings and their verdict.
    /// </summary>
    [Serializable]
    public class MeasuredValueTestPointSummary : ICloneable
    {
        public MeasuredValueTestPointSummary()
        {
            ReferenceAverage = new NumberDisplay();
            ReferenceStandardDeviation = new NumberDisplay();
            SeriesAverage = new NumberDisplay();
            SeriesStandardDeviation = new NumberDisplay();
            VolumeTested = new NumberDisplay();
            AbsoluteVolume = new NumberDisplay();
            AbsoluteDeviation = new NumberDisplay();
            StandardDeviation = new NumberDisplay();
            Result = IndicationResult.Na;
        }

        public NumberDisplay ReferenceAverage { get; set; }
        public NumberDisplay ReferenceStandardDeviation { get; set; }
        public NumberDisplay SeriesAverage { get; set; }
        public NumberDisplay SeriesStandardDeviation { get; set; }
        public NumberDisplay VolumeTested { get; set; }
        public NumberDisplay AbsoluteVolume { get; set; }
        public NumberDisplay AbsoluteDeviation { get; set; }
        public NumberDisplay StandardDeviation { get; set; }
        public IndicationResult Result { get; set; }

        public object Clone()
        {
            var clone = (MeasuredValueTestPointSummary)MemberwiseClone();
            clone.ReferenceAverage = ReferenceAverage?.Clone() as NumberDisplay;
            clone.ReferenceStandardDeviation = ReferenceStandardDeviation?.Clone() as NumberDisplay;
            clone.SeriesAverage = SeriesAverage?.Clone() as NumberDisplay;
            clone.SeriesStandardDeviation = SeriesStandardDeviation?.Clone() as NumberDisplay;
            clone.VolumeTested = VolumeTested?.Clone() as NumberDisplay;
            clone.AbsoluteVolume = AbsoluteVolume?.Clone() as NumberDisplay;
            clone.AbsoluteDeviation = AbsoluteDeviation?.Clone() as NumberDisplay;
            clone.StandardDeviation = StandardDeviation?.Clone() as NumberDisplay;
            return clone;
        }
    }
}
