using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures
{
    /// <summary>
    /// Temperature stability point: the displayed temperature and the one displayed after the
    /// waiting time.
    /// </summary>
    [Serializable]
    public class TemperatureStabilityTestPoint : MeasuredResultTestPoint
    {
        public TemperatureStabilityTestPoint()
        {
            DisplayValueAfterTime = new NumberDisplay();
        }

        private TemperatureStabilityTestPoint(TemperatureStabilityTestPoint other) : base(other)
        {
        }

        public NumberDisplay DisplayValueAfterTime { get; set; }

        protected override void CopyValues(MeasuredResultTestPoint other)
        {
            base.CopyValues(other);
            DisplayValueAfterTime = ((TemperatureStabilityTestPoint)other).DisplayValueAfterTime?.Clone() as NumberDisplay;
        }

        public override object Clone()
        {
            return new TemperatureStabilityTestPoint(this);
        }
    }
}
