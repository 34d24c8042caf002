/*
 * Warns when a candidate weight set DTO has a type that no set already in the list shares,
 * returning a MixedWeightStandardsOpinion. An empty list or any matching type gives null.
 * HasOpinionAbout reports true only for a non-empty list and a non-null candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Provides information to user if he tries to combine weight sets from different standards.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class MixedWeightStandardsReviewer : Reviewer<IEnumerable<WeightSetDto>, WeightSetDto>
    {
        /// <inheritdoc />
        public override Opinion ExpressOpinion(IEnumerable<WeightSetDto> target, WeightSetDto evaluated)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (evaluated == null) throw new ArgumentNullException(nameof(evaluated));
            // An empty list has nothing to mix with, so the first set added never triggers the
            // opinion.
            if (!target.Any())
            {
                return null;
            }
            var weightSetTypes = target.Select(x => x.Type).ToList();
            // One matching type is enough. A list already holding two different types accepts a
            // candidate of either type without an opinion.
            if (!weightSetTypes.Contains(evaluated.Type))
            {
                return new MixedWeightStandardsOpinion();
            }
            return null;
        }

        /// <inheritdoc />
        public override bool HasOpinionAbout(IEnumerable<WeightSetDto> target, WeightSetDto evaluated)
        {
            // Mirrors the null and empty checks in ExpressOpinion, so callers can skip cases that
            // would throw or yield null.
            return target != null 
                && target.Any()
                && evaluated != null;
        }
    }
}
