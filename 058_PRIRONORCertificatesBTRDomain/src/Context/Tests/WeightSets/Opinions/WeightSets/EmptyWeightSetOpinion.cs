/*
 * Error opinion returned by EmptyWeightSetReviewers for a weight set with no elements.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets
{
    public class EmptyWeightSetOpinion
        : Opinion
    {
        public EmptyWeightSetOpinion() : base(OpinionSeverity.Error, "Weight set is empty")
        {
        }
    }
}
