
/*
 * Holds the parts of a measurement uncertainty as plain doubles with no logic of its own; each
 * value stays zero until something assigns it.
 */
namespace NorreRo.CLV.Models
{
    public class MeasurementUncertainty
    {
        public double EccentricityComponent { get; set; }
        public double ReadabilityComponent { get; set; }
        public double WeightsComponentMin { get; set; }
        public double WeightsComponentMax { get; set; }

        public double NonLoadDependent { get; set; }
        public double LoadDependent { get; set; }
        public double C { get; set; }
    }
}
