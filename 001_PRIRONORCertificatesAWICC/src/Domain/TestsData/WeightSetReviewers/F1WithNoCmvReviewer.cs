/*
 * Raises an opinion when a weight set of class F1 has at least one element without a conventional
 * value. Other classes, and sets with no elements, get no opinion.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.AWICC.Opinions.WeightSetOpinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.WeightSetReviewers
{
    public class F1WithNoCmvReviewer : Reviewer<WeightSetEntity>
    {
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context is null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Any stops at the first element whose Conventional is null, and an empty element list
            // yields false.
            if (context.Class == WeightSetClass.F1 &&
                context.Elements.Any(x => x.Conventional == null))
            {
                return new F1WithNoCmvOpinion();
            }

            return null;
        }
    }
}
