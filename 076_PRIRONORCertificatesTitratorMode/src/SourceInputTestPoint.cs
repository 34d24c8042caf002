/*
 * Models a source input test point that also records a certified resistor value as a formatted
 * number, plus the text shown for that resistor. Clone goes through the private copy constructor.
 * It lets TestPoint copy the value, the unit and both readings, then clones the resistor value and
 * copies the display text.
 */
using PRIRONOR.Certificates.Common.Models;
using System;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class SourceInputTestPoint : TestPoint
    {
        public SourceInputTestPoint()
        { }

        /// <summary>
        /// reading must not be null, because TestPoint clones it once for the as-found side and
        /// once for the as-left side.
        /// </summary>
        public SourceInputTestPoint(int testPointOrder,
                                    double? testPointValue,
                                    string testPointValueFormatString,
                                    string unitOfMeasure,
                                    double certifiedResistorValueInOhms,
                                    string certifiedResistorFormatString,
                                    string resistorUiDisplayValue,
                                    TestPointReading reading) : 
                                         base(testPointOrder, testPointValue, testPointValueFormatString, unitOfMeasure, reading)
        {
            ResistorCertifiedValue = new NumberDisplay(certifiedResistorValueInOhms, certifiedResistorFormatString);
            ResistorUiDisplayValue = resistorUiDisplayValue;
        }

        private SourceInputTestPoint(SourceInputTestPoint other) : base(other)
        {
            if (other.ResistorCertifiedValue != null)
                ResistorCertifiedValue = other.ResistorCertifiedValue.Clone() as NumberDisplay;

            // A string needs no clone.
            ResistorUiDisplayValue = other.ResistorUiDisplayValue;
        }


        /// <summary>
        /// Certified Value of resistor.
        /// </summary>
        public NumberDisplay ResistorCertifiedValue { get; set; }

        public string ResistorUiDisplayValue { get; set; }

        #region ICloneable Methods

        public override object Clone()
        {
            return new SourceInputTestPoint(this);
        }

        #endregion

    }
}
