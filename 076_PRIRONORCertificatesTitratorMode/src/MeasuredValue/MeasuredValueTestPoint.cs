using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredValue
{
    /// <summary>
    /// One repeated reading of a measured value point, as found and as left. A single reading is
    /// not judged: the summary of its point is.
    /// </summary>
    [Serializable]
    public class MeasuredValueTestPoint : BaseTestPoint
    {
        public MeasuredValueTestPoint()
        {
            AsFoundReading = new MeasuredValueTestPointReading();
            AsLeftReading = new MeasuredValueTestPointReading();
        }

        private MeasuredValueTestPoint(MeasuredValueTestPoint other) : base(other)
        {
            AsFoundReading = other.AsFoundReading?.Clone() as MeasuredValueTestPointReading;
            AsLeftReading = other.AsLeftReading?.Clone() as MeasuredValueTestPointReading;
        }

        public MeasuredValueTestPointReading AsFoundReading { get; set; }

        public MeasuredValueTestPointReading AsLeftReading { get; set; }

        public override IndicationResult GetResultForOption(Options option)
        {
            return IndicationResult.Na;
        }

        public override void UpdateValues(bool asLeft, BaseTestPoint testPoint)
        {
            var other = testPoint as MeasuredValueTestPoint;
            if (other == null)
                throw new ArgumentException("Invalid type of testPoint argument - expecting MeasuredValueTestPoint type", "testPoint");

            if (asLeft)
                AsLeftReading = other.AsLeftReading?.Clone() as MeasuredValueTestPointReading;
            else
                AsFoundReading = other.AsFoundReading?.Clone() as MeasuredValueTestPointReading;
        }

        public override object Clone()
        {
            return new MeasuredValueTestPoint(this);
        }
    }
}
