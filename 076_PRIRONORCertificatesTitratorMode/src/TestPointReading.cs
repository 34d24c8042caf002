/*
 * Represents one reading for a test point: the measured value, an optional tolerance, its result,
 * and an optional difference with its absolute value, each a NumberDisplay with its own format.
 * Optional parts are created only when their format string is non-blank. The protected copy
 * constructor, used by Clone and by derived readings, rebuilds the value and tolerance and clones
 * the differences. The XmlInclude attributes register the derived reading types for XML
 * serialization.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    [XmlInclude(typeof(SensorInputTestPointReading))]
    [XmlInclude(typeof(PhSensorInputPointReading))]
    [XmlInclude(typeof(GeneratorCurrentTestPointReading))]
    [XmlInclude(typeof(BuretteTestPointReading))]
    public class TestPointReading : BaseTestPointReading
    {
        #region Constructors

        public TestPointReading()
        {
            // A new reading starts with an empty value and an Na result rather than nulls.
            ReadingValue = new NumberDisplay();
            ToleranceResult = IndicationResult.Na;
        }

        public TestPointReading(double? zeroPointValue,
                                string readingValueFormatString,
                                double? tolerance,
                                string toleranceFormatString,
                                IndicationResult toleranceResult)
        {
            ReadingValue = new NumberDisplay(zeroPointValue, readingValueFormatString);

            // A tolerance given with a null or blank format is ignored, which leaves Tolerance
            // null.
            if (!string.IsNullOrWhiteSpace(toleranceFormatString))
            {
                Tolerance = new NumberDisplay(tolerance, toleranceFormatString);
            }

            ToleranceResult = toleranceResult;
        }

        public TestPointReading(double? zeroPointValue,
                                      string readingValueFormatString,
                                      double? tolerance,
                                      string toleranceFormatString,
                                      IndicationResult toleranceResult,
                                      double? difference,
                                      string differenceStringFormat)
        {
            ReadingValue = new NumberDisplay(zeroPointValue, readingValueFormatString);

            if (!string.IsNullOrWhiteSpace(toleranceFormatString))
            {
                Tolerance = new NumberDisplay(tolerance, toleranceFormatString);
            }

            ToleranceResult = toleranceResult;

            if(!string.IsNullOrWhiteSpace(differenceStringFormat))
            {
                Difference = new NumberDisplay(difference, differenceStringFormat);
                // AbsDifference uses Difference's conversion to double and the same format, so a
                // difference of -0.25 gives 0.25.
                AbsDifference = new NumberDisplay(Math.Abs((double)Difference), differenceStringFormat);
            }
        }

        /// <summary>
        /// The value and tolerance are rebuilt from other's value and format through the
        /// constructor above instead of being cloned, so other.ReadingValue must be set. Difference
        /// and AbsDifference are cloned afterwards because that constructor does not take them.
        /// </summary>
        protected TestPointReading(TestPointReading other) : 
            this(other.ReadingValue.Actual, other.ReadingValue.Format, (double?)other.Tolerance, other.Tolerance?.Format, other.ToleranceResult)
        {
            if(other.Difference != null)
                Difference = other.Difference.Clone() as NumberDisplay;
            if(other.AbsDifference != null)
                AbsDifference = other.AbsDifference.Clone() as NumberDisplay;
        }

        #endregion

        #region Public Properties

        public NumberDisplay ReadingValue { get; set; }

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult ToleranceResult { get; set; }

        public NumberDisplay Difference { get; set; }

        public NumberDisplay AbsDifference { get; set; }

        #endregion

        #region ICloneable Methods

        override public object Clone()
        {
            return new TestPointReading(this);
        }

        #endregion
    }
}
