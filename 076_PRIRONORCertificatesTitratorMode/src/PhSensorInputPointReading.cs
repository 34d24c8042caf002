/*
 * Holds a test point reading with two voltages. The first voltage goes into the inherited
 * ReadingValue together with the tolerance, the result and the difference. The second voltage is
 * kept in SecondVoltageReading. Clone makes a deep copy through the private copy constructor,
 * which lets the base copy its fields and then clones the second voltage.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class PhSensorInputPointReading : TestPointReading
    {
        #region Constructors

        public PhSensorInputPointReading()
        { }

        public PhSensorInputPointReading(double firstVoltageZeroPoint,
                                       double secondVoltageReading,
                                       string voltageFormatString,
                                       double? tolerance,
                                       string toleranceFormatString,
                                       IndicationResult toleranceResult,
                                       double difference,
                                       string differenceStringFormat) :
            base(firstVoltageZeroPoint, voltageFormatString, tolerance,
                    toleranceFormatString, toleranceResult, difference, differenceStringFormat)
        {
            // The second voltage uses voltageFormatString too, so both voltages are shown with one
            // format.
            SecondVoltageReading = new NumberDisplay(secondVoltageReading, voltageFormatString);
        }

        private PhSensorInputPointReading(PhSensorInputPointReading other)
            : base(other)
        {
            // A null SecondVoltageReading stays null in the copy instead of being cloned.
            if (other.SecondVoltageReading != null)
                SecondVoltageReading = other.SecondVoltageReading.Clone() as NumberDisplay;
        }

        #endregion

        #region Public Properties

        public NumberDisplay SecondVoltageReading { get; set; }

        #endregion

        #region ICloneable Methods

        public override Object Clone()
        {
            return new PhSensorInputPointReading(this);
        }

        #endregion
    }
}
