/*
 * Error opinion stating that a weight set is empty.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class EmptyWeightSetOpinion : Opinion
    {
        public EmptyWeightSetOpinion() : base(OpinionSeverity.Error, "Weight set is empty")
        {
        }
    }
}
