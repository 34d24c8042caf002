/*
 * Checks that a candidate weight set DTO shares its Type with at least one set in an existing
 * collection. For example, existing types {A, A} with a candidate of type B produce
 * MixedWeightStandardsOpinion. An empty collection imposes no constraint, and HasOpinionAbout
 * declines to take part in that case.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public class MixedWeightStandardsReviewer
        : Reviewer<IEnumerable<WeightSetDto>, WeightSetDto>
    {
        public override Opinion ExpressOpinion(IEnumerable<WeightSetDto> target, WeightSetDto evaluated)
        {
            if (target == default) throw new ArgumentNullException(nameof(target));
            if (evaluated == default) throw new ArgumentNullException(nameof(evaluated));

            // With nothing chosen yet, any type is accepted.
            if (!target.Any()) return null;

            if (!target.Select(x => x.Type).Contains(evaluated.Type))
            {
                return new MixedWeightStandardsOpinion();
            }

            return null;
        }

        public override bool HasOpinionAbout(IEnumerable<WeightSetDto> target, WeightSetDto evaluated)
        {
            return target is not null && target.Any() && evaluated is not null;
        }
    }
}
