/*
 * Summarises one analysis pass of an eccentricity test: the range of results, the tolerance and a
 * non-nullable outcome.
 */
using PRIRONOR.Certificates.Common.Models;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.VSC.Models.Eccentricity
{
    public class AnalysisResultReading
    {
        public NumberDisplay RangeOfResults { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult Result { get; set; }
    }
}
