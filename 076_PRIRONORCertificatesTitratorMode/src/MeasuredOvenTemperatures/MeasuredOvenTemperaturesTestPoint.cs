using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures
{
    /// <summary>
    /// Oven temperature point: the displayed temperature against the one measured (actual).
    /// </summary>
    [Serializable]
    public class MeasuredOvenTemperaturesTestPoint : MeasuredResultTestPoint
    {
        public MeasuredOvenTemperaturesTestPoint()
        {
            ActualValue = new NumberDisplay();
        }

        private MeasuredOvenTemperaturesTestPoint(MeasuredOvenTemperaturesTestPoint other) : base(other)
        {
        }

        public NumberDisplay ActualValue { get; set; }

        protected override void CopyValues(MeasuredResultTestPoint other)
        {
            base.CopyValues(other);
            ActualValue = ((MeasuredOvenTemperaturesTestPoint)other).ActualValue?.Clone() as NumberDisplay;
        }

        public override object Clone()
        {
            return new MeasuredOvenTemperaturesTestPoint(this);
        }
    }
}
