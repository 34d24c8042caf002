using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// One stroke setting of the burette test: its repeated readings and, per run, the summary
    /// that judges them. The summary decides the point's result.
    /// </summary>
    [Serializable]
    public class BuretteReadingsTestPoint : BaseTestPoint
    {
        public BuretteReadingsTestPoint()
        {
            Readings = new List<TestPoint>();
            AsFoundSummary = new BuretteTestPointSummary();
            AsLeftSummary = new BuretteTestPointSummary();
        }

        public BuretteReadingsTestPoint(int testPointOrder, double tolerance, string toleranceFormatString,
                                        double stroke, string strokeFormatString, string calculationsFormatString,
                                        IEnumerable<TestPoint> readings) : base(testPointOrder)
        {
            Tolerance = new NumberDisplay(tolerance, toleranceFormatString);
            Stroke = new NumberDisplay(stroke, strokeFormatString);
            CalculationsFormatString = calculationsFormatString;
            Readings = readings.ToList();
            AsFoundSummary = new BuretteTestPointSummary();
            AsLeftSummary = new BuretteTestPointSummary();
        }

        private BuretteReadingsTestPoint(BuretteReadingsTestPoint other) : base(other)
        {
            Tolerance = other.Tolerance?.Clone() as NumberDisplay;
            Stroke = other.Stroke?.Clone() as NumberDisplay;
            CalculationsFormatString = other.CalculationsFormatString;
            Readings = other.Readings.Select(x => x.Clone() as TestPoint).ToList();
            AsFoundSummary = other.AsFoundSummary?.Clone() as BuretteTestPointSummary;
            AsLeftSummary = other.AsLeftSummary?.Clone() as BuretteTestPointSummary;
        }

        public event EventHandler<BuretteTestPointSummary> SummaryUpdatedHandler;

        public NumberDisplay Tolerance { get; set; }

        public NumberDisplay Stroke { get; set; }

        public string CalculationsFormatString { get; set; }

        public List<TestPoint> Readings { get; set; }

        public BuretteTestPointSummary AsFoundSummary { get; set; }

        public BuretteTestPointSummary AsLeftSummary { get; set; }

        public void UpdateSummaryValues(bool asLeft, BuretteTestPointSummary summary)
        {
            if (asLeft)
                AsLeftSummary = summary;
            else
                AsFoundSummary = summary;

            SummaryUpdatedHandler?.Invoke(this, summary);
        }

        public override IndicationResult GetResultForOption(Options option)
        {
            if (option.HasFlag(Options.PerformedAsFound))
                return AsFoundSummary?.Result ?? IndicationResult.Na;
            if (option.HasFlag(Options.AsLeft))
                return AsLeftSummary?.Result ?? IndicationResult.Na;

            throw new NotImplementedException(string.Format("Handling of {0} is not implemented", option));
        }

        /// <summary>
        /// A reading (TestPoint) replaces one run of the reading with the same order; a whole
        /// stroke point replaces that run's readings and summary.
        /// </summary>
        public override void UpdateValues(bool asLeft, BaseTestPoint testPoint)
        {
            if (testPoint is TestPoint reading)
            {
                var existing = Readings.FirstOrDefault(x => x.TestPointOrder == reading.TestPointOrder);
                if (existing == null)
                    Readings.Add(reading);
                else
                    existing.UpdateValues(asLeft, reading);
                return;
            }

            var other = testPoint as BuretteReadingsTestPoint;
            if (other == null)
                throw new ArgumentException("Invalid type of testPoint argument - expecting BuretteReadingsTestPoint type", "testPoint");

            foreach (var otherReading in other.Readings)
                UpdateValues(asLeft, otherReading);

            UpdateSummaryValues(asLeft, (asLeft ? other.AsLeftSummary : other.AsFoundSummary)?.Clone() as BuretteTestPointSummary);
        }

        public override object Clone()
        {
            return new BuretteReadingsTestPoint(this);
        }
    }
}
