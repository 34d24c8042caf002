using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// The averages of one stroke setting's readings and their verdict; the resulting volume is
    /// the average dispensed value times the stroke factor.
    /// </summary>
    [Serializable]
    public class BuretteTestPointSummary : ICloneable
    {
        public BuretteTestPointSummary()
        {
            ZeroPointAverage = new NumberDisplay();
            MaximalValueAverage = new NumberDisplay();
            AverageDeviation = new NumberDisplay();
            AbsoluteAverageDeviation = new NumberDisplay();
            ActualAverege = new NumberDisplay();
            ResultingVolume = new NumberDisplay();
            Result = IndicationResult.Na;
        }

        public BuretteTestPointSummary(double zeroPointAverage, double maximalValueAverage, double averageDeviation,
                                       double actualAverage, double stroke, string calculationsFormatString, IndicationResult result)
        {
            ZeroPointAverage = new NumberDisplay(zeroPointAverage, calculationsFormatString);
            MaximalValueAverage = new NumberDisplay(maximalValueAverage, calculationsFormatString);
            AverageDeviation = new NumberDisplay(averageDeviation, calculationsFormatString);
            AbsoluteAverageDeviation = new NumberDisplay(Math.Abs(averageDeviation), calculationsFormatString);
            ActualAverege = new NumberDisplay(actualAverage, calculationsFormatString);
            ResultingVolume = new NumberDisplay(actualAverage * stroke, calculationsFormatString);
            Result = result;
        }

        public NumberDisplay ZeroPointAverage { get; set; }

        public NumberDisplay MaximalValueAverage { get; set; }

        public NumberDisplay AverageDeviation { get; set; }

        public NumberDisplay AbsoluteAverageDeviation { get; set; }

        public NumberDisplay ActualAverege { get; set; }

        public NumberDisplay ResultingVolume { get; set; }

        public IndicationResult Result { get; set; }

        public object Clone()
        {
            var clone = (BuretteTestPointSummary)MemberwiseClone();
            clone.ZeroPointAverage = ZeroPointAverage?.Clone() as NumberDisplay;
            clone.MaximalValueAverage = MaximalValueAverage?.Clone() as NumberDisplay;
            clone.AverageDeviation = AverageDeviation?.Clone() as NumberDisplay;
            clone.AbsoluteAverageDeviation = AbsoluteAverageDeviation?.Clone() as NumberDisplay;
            clone.ActualAverege = ActualAverege?.Clone() as NumberDisplay;
            clone.ResultingVolume = ResultingVolume?.Clone() as NumberDisplay;
            return clone;
        }
    }
}
