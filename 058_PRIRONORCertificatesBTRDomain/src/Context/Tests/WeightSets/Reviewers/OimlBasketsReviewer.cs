/*
 * Throws on a null weight set and otherwise returns no opinion, so every non-null set passes this
 * reviewer.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public class OimlBasketsReviewer
        : Reviewer<WeightSetEntity>
    {
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == default) throw new ArgumentNullException(nameof(context));

            return null;
        }
    }
}
