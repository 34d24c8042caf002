/*
 * Settable argument bundle for points providers: certificate, minimum weight, Aoz indication,
 * applied weight and optional delta, nullable substitution weights, range position and a
 * substitution switch.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Services
{
    public interface IIncreasingDecreasingPointsArgs
    {
        IFLVCertificate Certificate { get; set; }
        double MinWeight { get; set; }
        double AozIndication { get; set; }
        double AozWeightApplied { get; set; }
        double? AozDelta { get; set; }
        IEnumerable<double?> SubstitutionWeights { get; set; }
        int RangePosition { get; set; }
        bool IsSubstitutionEnabled { get; set; }
    }
}
