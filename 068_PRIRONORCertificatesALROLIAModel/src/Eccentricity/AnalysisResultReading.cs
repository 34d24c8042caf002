/*
 * Holds one summary of an eccentricity pass: the range of the readings, its tolerance and the
 * resulting indication.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.Eccentricity
{
    [System.Serializable()]
    public class AnalysisResultReading
    {
        public NumberDisplay RangeOfResults { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult Result { get; set; }
    }
}
