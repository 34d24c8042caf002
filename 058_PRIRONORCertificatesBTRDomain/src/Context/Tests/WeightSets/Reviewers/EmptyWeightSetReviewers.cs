/*
 * Raises an error opinion for a weight set with no elements; any single element is enough to pass.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public class EmptyWeightSetReviewers
        : Reviewer<WeightSetEntity>
    {
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == default) throw new ArgumentNullException(nameof(context));

            if (context.Elements.Count != 0) return null;

            return new EmptyWeightSetOpinion();
        }
    }
}
