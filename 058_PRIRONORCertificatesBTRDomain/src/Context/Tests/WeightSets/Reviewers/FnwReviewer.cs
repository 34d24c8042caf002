/*
 * Checks one weight set by its Type alone and is used as a single-set reviewer in the opinion
 * pipeline. A null weight set throws instead of passing.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    /// <summary>
    /// Rejects French national weight sets; every other type passes.
    /// </summary>
    public class FnwReviewer
        : Reviewer<WeightSetEntity>
    {
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == default) throw new ArgumentNullException(nameof(context));

            // Returning null means the reviewer has no objection.
            if (context.Type != WeightSetType.FR_NATIONAL_WEIGHT) return null;

            return new FnwDisallowedOpinion();
        }
    }
}
