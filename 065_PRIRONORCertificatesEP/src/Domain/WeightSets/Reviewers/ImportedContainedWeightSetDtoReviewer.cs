/*
 * Checks a candidate weight set DTO against the current list. It returns an information-level
 * ImportedWeightSetOpinion when a set with the same number is already in the list and marked as
 * imported. HasOpinionAbout lets callers skip the check for a null or empty list or a null
 * candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Provides information to user if he tries to add weights he has already imported.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class ImportedContainedWeightSetDtoReviewer : Reviewer<IEnumerable<WeightSetDto>, WeightSetDto>
    {
        /// <inheritdoc />
        public override Opinion ExpressOpinion(IEnumerable<WeightSetDto> target, WeightSetDto evaluated)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (evaluated == null) throw new ArgumentNullException(nameof(evaluated));
            // Only imported entries matter. A number that matches only a selected, non-imported
            // entry gives no opinion.
            var imported = target.Where(x => x.IsImported).ToList();
            if (!imported.Any())
            {
                return null;
            }
            // Numbers are compared with string ==, which is ordinal and case-sensitive, so numbers
            // differing only in case do not match.
            if (!imported.Any(x => x.WeightSetNumber == evaluated.WeightSetNumber))
            {
                return null;
            }
            return new ImportedWeightSetOpinion(OpinionSeverity.Information);
        }

        /// <inheritdoc />
        public override bool HasOpinionAbout(IEnumerable<WeightSetDto> target, WeightSetDto evaluated)
        {
            return target != null
                && target.Any()
                && evaluated != null;
        }
    }
}
