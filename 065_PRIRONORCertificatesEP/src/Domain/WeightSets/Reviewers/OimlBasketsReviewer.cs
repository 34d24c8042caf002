using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// A reviewer which validates the use of the OIML basket test weights.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class OimlBasketsReviewer : Reviewer<WeightSetEntity>
    {
        /// <inheritdoc/>
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // Only sets of type Oiml are reported.
            if (context.Type != WeightSetType.OIML_WEIGHT_BASKET)
            {
                return null;
            }
            return new OimlWeightBascketsDisallowedOpinion();
        }
    }
}
