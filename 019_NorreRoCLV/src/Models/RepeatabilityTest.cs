/*
 * Models a repeatability test: repeated readings at test points, each optionally taken as found
 * and as left, with pass results derived from them. The spread of the readings (largest minus
 * smallest) must fall within RangeOfResultTolerance, and no single reading may be a Fail. Passed
 * uses the as-left outcome once an as-left tolerance is set. The derived properties have empty
 * setters, so XmlSerializer, which writes only read-write properties, stores the computed values
 * and discards them when reading.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.Models
{
    public class RepeatabilityTest
    {
        public RepeatabilityTest()
        {
            TestPoints = new List<RepeatabilityReadingPosition>();
        }

        /// <summary>
        /// Whether ToleranceAsLeft is set, not whether as-left readings exist, decides which
        /// outcome counts.
        /// </summary>
        public bool Passed
        {
            get
            {
                if (ToleranceAsLeft != null)
                    return AsLeftPassed;
                return AsFoundPassed;
            }
            set { }
        }
        public NumberDisplay ToleranceAsFound { get; set; }
        public NumberDisplay ToleranceAsLeft { get; set; }
        public bool AsFoundPassed
        {
            get
            {
                // Passes when the spread is within the range tolerance and no as-found reading is
                // beyond its tolerance (failed).
                return RangeOfResultTolerance
                    .GreaterThanOrAlmostEqual((double?)MaximumErrorAsFound) && TestPoints.Where(x => x.AsFound != null).All(x => x.AsFound.Result != IndicationResult.Fail);
            }
            set { }
        }
        public bool AsLeftPassed
        {
            get
            {
                // Same rule as AsFoundPassed, applied to the as-left readings.
                return RangeOfResultTolerance
                    .GreaterThanOrAlmostEqual((double?)MaximumErrorAsLeft) && TestPoints.Where(x => x.AsLeft != null).All(x => x.AsLeft.Result != IndicationResult.Fail);
            }
            set { }
        }
        public NumberDisplay MaximumErrorAsFound
        {
            // Only points with an as-found reading count; readings 100.0, 100.2 and 99.9 give
            // 100.2 − 99.9 = 0.3.
            get { return (NumberDisplay)((double)TestPoints.Where(x => x.AsFound != null).Max(x => x.AsFound.Reading) - (double)TestPoints.Where(x => x.AsFound != null).Min(x => x.AsFound.Reading)); }
            set { }
        }
        public NumberDisplay MaximumErrorAsLeft
        {
            // Mirror of MaximumErrorAsFound over the as-left readings.
            get { return (NumberDisplay)((double)TestPoints.Where(x => x.AsLeft != null).Max(x => x.AsLeft.Reading) - (double)TestPoints.Where(x => x.AsLeft != null).Min(x => x.AsLeft.Reading)); }
            set { }
        }

        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Tolerance { get; set; }
        [XmlArray("RepeatabilityTestPoints")]
        public List<RepeatabilityReadingPosition> TestPoints { get; set; }
        public NumberDisplay Uncertainty { get; set; }
        public NumberDisplay AsFoundRangeOfResult { get; set; }
        public NumberDisplay AsLeftRangeOfResult { get; set; }
        public NumberDisplay RangeOfResultTolerance { get; set; }
    }

    public class RepeatabilityReadingPosition
    {
        public int TestPoint { get; set; }
        [XmlElement("RepeatabilityReadingAsFoundReading")]
        public RepeatabilityReading AsFound { get; set; }
        [XmlElement("RepeatabilityReadingAsLeftReading")]
        public RepeatabilityReading AsLeft { get; set; }
    }

    public class RepeatabilityReading
    {
        public NumberDisplay Reading { get; set; }
        public NumberDisplay Deviation { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult Result { get; set; }
    }
}
