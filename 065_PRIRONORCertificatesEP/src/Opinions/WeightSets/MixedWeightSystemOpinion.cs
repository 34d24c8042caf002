/*
 * Error opinion stating that weight sets may not mix weight systems.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class MixedWeightSystemOpinion : Opinion
    {
        public MixedWeightSystemOpinion() : base(OpinionSeverity.Error, "Mixed weight systems are not allowed")
        {
        }
    }
}
