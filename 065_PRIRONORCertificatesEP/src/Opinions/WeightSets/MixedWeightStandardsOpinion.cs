/*
 * Error opinion stating that weight sets may not mix weight standards.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class MixedWeightStandardsOpinion : Opinion
    {
        public MixedWeightStandardsOpinion() : base(OpinionSeverity.Error, "Mixed weight standards are not allowed")
        {
        }
    }
}
