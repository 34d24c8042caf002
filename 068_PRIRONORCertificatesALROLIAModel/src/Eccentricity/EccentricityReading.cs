/*
 * Holds one eccentricity reading with its deviation and tolerance; both results are nullable, so
 * either can stay unset.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.Eccentricity
{
    [System.Serializable()]
    public class EccentricityReading
    {
        public NumberDisplay Reading { get; set; }
        public NumberDisplay Deviation { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult? Result { get; set; }
        public IndicationResult? ManualResult { get; set; }
    }
}
