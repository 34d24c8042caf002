using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// Conductivity sensor input point: the nominal value of the calibration kit's standard and
    /// its certified (real) value.
    /// </summary>
    [Serializable]
    public class ConductivityTestPoint : TestPoint
    {
        public ConductivityTestPoint()
        {
        }

        public ConductivityTestPoint(int testPointOrder,
                                     double? testPointValue,
                                     string testPointValueFormatString,
                                     double? realValue,
                                     string realValueFormatString,
                                     string unitOfMeasure,
                                     TestPointReading reading)
            : base(testPointOrder, testPointValue, testPointValueFormatString, unitOfMeasure, reading)
        {
            RealValue = new NumberDisplay(realValue, realValueFormatString);
        }

        private ConductivityTestPoint(ConductivityTestPoint other) : base(other)
        {
            if (other.RealValue != null)
                RealValue = other.RealValue.Clone() as NumberDisplay;
        }

        public NumberDisplay RealValue { get; set; }

        public override object Clone()
        {
            return new ConductivityTestPoint(this);
        }
    }
}
