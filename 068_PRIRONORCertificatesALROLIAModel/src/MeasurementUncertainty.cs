/*
 * Stores uncertainty components, including separate minimum and maximum weights components, as
 * plain settable doubles; the class itself computes nothing from them and checks no ranges.
 */
using System;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    [Serializable]
    public class MeasurementUncertainty
    {
        public double EccentricityComponent { set; get; }

        public double ReadabilityComponent { set; get; }

        public double WeightsComponentMin { set; get; }

        public double WeightsComponentMax { set; get; }

        public double NonLoadDependent { set; get; }

        public double LoadDependent { set; get; }

        public double C { set; get; }
    }
}
