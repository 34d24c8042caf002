using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredValue
{
    /// <summary>
    /// One weight of the measured value test with its repeated readings; each run's summary
    /// decides the point's result.
    /// </summary>
    [Serializable]
    public class MeasuredValueReadingsTestPoint : BaseTestPoint
    {
        public MeasuredValueReadingsTestPoint()
        {
            Weight = new NumberDisplay();
            Readings = new List<MeasuredValueTestPoint>();
            AsFoundSummary = new MeasuredValueTestPointSummary();
            AsLeftSummary = new MeasuredValueTestPointSummary();
        }

        private MeasuredValueReadingsTestPoint(MeasuredValueReadingsTestPoint other) : base(other)
        {
            Weight = other.Weight?.Clone() as NumberDisplay;
            Readings = other.Readings.Select(x => x.Clone() as MeasuredValueTestPoint).ToList();
            AsFoundSummary = other.AsFoundSummary?.Clone() as MeasuredValueTestPointSummary;
            AsLeftSummary = other.AsLeftSummary?.Clone() as MeasuredValueTestPointSummary;
        }

        public NumberDisplay Weight { get; set; }

        public List<MeasuredValueTestPoint> Readings { get; set; }

        public MeasuredValueTestPointSummary AsFoundSummary { get; set; }

        public MeasuredValueTestPointSummary AsLeftSummary { get; set; }

        public override IndicationResult GetResultForOption(Options option)
        {
            if (option.HasFlag(Options.PerformedAsFound))
                return AsFoundSummary?.Result ?? IndicationResult.Na;
            if (option.HasFlag(Options.AsLeft))
                return AsLeftSummary?.Result ?? IndicationResult.Na;

            throw new NotImplementedException(string.Format("Handling of {0} is not implemented", option));
        }

        public override void UpdateValues(bool asLeft, BaseTestPoint testPoint)
        {
            var other = testPoint as MeasuredValueReadingsTestPoint;
            if (other == null)
                throw new ArgumentException("Invalid type of testPoint argument - expecting MeasuredValueReadingsTestPoint type", "testPoint");

            foreach (var reading in other.Readings)
            {
                var existing = Readings.FirstOrDefault(x => x.TestPointOrder == reading.TestPointOrder);
                if (existing == null)
                    Readings.Add(reading.Clone() as MeasuredValueTestPoint);
                else
                    existing.UpdateValues(asLeft, reading);
            }

            if (asLeft)
                AsLeftSummary = other.AsLeftSummary?.Clone() as MeasuredValueTestPointSummary;
            else
                AsFoundSummary = other.AsFoundSummary?.Clone() as MeasuredValueTestPointSummary;
        }

        public override object Clone()
        {
            return new MeasuredValueReadingsTestPoint(this);
        }
    }
}
