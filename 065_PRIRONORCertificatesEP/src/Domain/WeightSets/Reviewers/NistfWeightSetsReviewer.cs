using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Informs the user about the weight set marked as NIST because it is forbidden under US legislation.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class NistfWeightSetsReviewer : Reviewer<WeightSetEntity>
    {
        /// <inheritdoc/>
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // Only sets of type Nistf are reported.
            if (context.Type != WeightSetType.NIST)
            {
                return null;
            }
            return new NistfWeithSetsDisallowedOpinion();
        }
    }
}
