using System;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Informs the user about the missing masses from the collection.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class EmptyWeightSetReviewers : Reviewer<WeightSetEntity>
    {
        /// <inheritdoc/>
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // An empty set is reported; any element at all counts as not empty.
            if (context.Elements.Count != 0)
            {
                return null;
            }
            return new EmptyWeightSetOpinion();
        }
    }
}
