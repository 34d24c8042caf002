using System.Collections.Generic;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Services
{
    /// <summary>
    /// What an error-of-indication test hands the points providers and the 1 kg reading rule: the
    /// certificate, the range under test, the accuracy-of-zero point and the substitution weights.
    /// </summary>
    public class IncreasingDecreasingPointsArgs : IIncreasingDecreasingPointsArgs
    {
        public IFLVCertificate Certificate { get; set; }
        public double MinWeight { get; set; }
        public double AozIndication { get; set; }
        public double AozWeightApplied { get; set; }
        public double? AozDelta { get; set; }
        public IEnumerable<double?> SubstitutionWeights { get; set; }
        public int RangePosition { get; set; }
        public bool IsSubstitutionEnabled { get; set; }
    }
}
