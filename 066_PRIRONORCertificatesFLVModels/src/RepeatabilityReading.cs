/*
 * One repeatability reading: indication, delta, error and a nullable result.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.FLV.Models
{
    [System.Serializable]
    public class RepeatabilityReading
    {
        public NumberDisplay Indication { get; set; }

        public NumberDisplay Delta { get; set; }

        public NumberDisplay Error { get; set; }

        public IndicationResult? Result { get; set; }
    }
}
