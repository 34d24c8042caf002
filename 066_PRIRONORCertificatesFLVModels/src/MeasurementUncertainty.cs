/*
 * Holds measurement uncertainty components as plain doubles, each 0 until assigned; no member here
 * computes anything from them.
 */
namespace PRIRONOR.Certificates.FLV.Models {
    public class MeasurementUncertainty {

        public double EccentricityComponent { get; set; }

        public double ReadabilityComponent { get; set; }

        public double WeightsComponentMin { get; set; }

        public double WeightsComponentMax { get; set; }

        public double NonLoadDependent { get; set; }

        public double LoadDependent { get; set; }

        public double C { get; set; }
    }
}
