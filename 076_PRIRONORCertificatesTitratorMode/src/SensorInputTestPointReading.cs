/*
 * Represents a test point reading that may also carry an Average value. The XmlInclude attribute
 * registers the SourceInputTestPointReading subtype so the XML serializer accepts it where this
 * type is declared. The protected copy constructor lets the base copy its fields and then clones
 * Average, and the subtype chains to it for its own deep copy.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    [XmlInclude(typeof(SourceInputTestPointReading))]
    public class SensorInputTestPointReading : TestPointReading
    {
        public SensorInputTestPointReading()
        {}

        /// <summary>
        /// This short form is for a reading with no result yet: ToleranceResult is Na and no
        /// Difference is set.
        /// </summary>
        public SensorInputTestPointReading(double zeroPointValue, 
                                           string readingValueFormatString,
                                           double? tolerance,
                                           string toleranceFormatString)
            : base(zeroPointValue, readingValueFormatString, tolerance, toleranceFormatString, IndicationResult.Na)
        {
            
        }

        public SensorInputTestPointReading(double zeroPointValue,
                                      string readingValueFormatString,
                                      double? tolerance,
                                      string toleranceFormatString,
                                      IndicationResult toleranceResult,                                      
                                      double? difference,
                                      string differenceStringFormat,
                                      double? average = null,
                                      string averageFormatString = null) : 
            base(zeroPointValue, readingValueFormatString, tolerance, toleranceFormatString, toleranceResult, difference, differenceStringFormat)
        {
            // Average is created only when a non-blank format is given; an average passed with a
            // null or blank format is dropped.
            if (!string.IsNullOrWhiteSpace(averageFormatString))
            {
                Average = new NumberDisplay(average, averageFormatString);
            }
        }

        protected SensorInputTestPointReading(SensorInputTestPointReading other) : base(other)
        {
            if(other.Average != null)
                 Average= other.Average.Clone() as NumberDisplay;
        }



        public NumberDisplay Average { get; set; }

        public override object Clone()
        {
            return new SensorInputTestPointReading(this);
        }
    }
}
