using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Informs the user about the FR national weight usage which is forbidden under certain conditions by FR legislation.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class FRNationalWeightReviewer : Reviewer<WeightSetEntity>
    {
        /// <inheritdoc/>
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // Only sets of type Frn are reported; every other type gives no opinion.
            if (context.Type != WeightSetType.FR_NATIONAL_WEIGHT)
            {
                return null;
            }
            return new FRNationalWeightOpinion();
        }
    }
}
