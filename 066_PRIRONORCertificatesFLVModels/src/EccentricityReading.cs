/*
 * One eccentricity reading: indication, delta and spread-corrected error as NumberDisplay values,
 * plus a nullable result.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.FLV.Models
{
    [System.Serializable]
    public class EccentricityReading
    {
        public NumberDisplay Indication { get; set; }
        public NumberDisplay Delta { get; set; }
        public NumberDisplay SpreadCorrectedError { get; set; }

        public IndicationResult? Result { get; set; }
    }
}
