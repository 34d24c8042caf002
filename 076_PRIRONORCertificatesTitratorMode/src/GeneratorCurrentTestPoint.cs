using System;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// Generator current point, measured over a certified resistor; optional points are tested
    /// only when the technician chooses so.
    /// </summary>
    [Serializable]
    public class GeneratorCurrentTestPoint : TestPoint
    {
        public GeneratorCurrentTestPoint()
        {
        }

        public GeneratorCurrentTestPoint(int testPointOrder,
                                         bool isOptional,
                                         double? testPointValue,
                                         string testPointValueFormatString,
                                         string unitOfMeasure,
                                         double? certifiedResistorValue,
                                         GeneratorCurrentTestPointReading reading)
            : base(testPointOrder, testPointValue, testPointValueFormatString, unitOfMeasure, reading)
        {
            IsOptional = isOptional;
            CertifiedResistorValue = certifiedResistorValue;
        }

        private GeneratorCurrentTestPoint(GeneratorCurrentTestPoint other) : base(other)
        {
            IsOptional = other.IsOptional;
            CertifiedResistorValue = other.CertifiedResistorValue;
        }

        public bool IsOptional { get; set; }

        public double? CertifiedResistorValue { get; set; }

        public override object Clone()
        {
            return new GeneratorCurrentTestPoint(this);
        }
    }
}
