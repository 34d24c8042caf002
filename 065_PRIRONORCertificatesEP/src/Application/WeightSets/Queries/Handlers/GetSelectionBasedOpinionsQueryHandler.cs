/*
 * Adds selection-based opinions to the available weight sets. The list comes from a mediator
 * query, and every target reviewer judges each available set against the sets named in the
 * request's selection. The DTOs from the query are changed in place and returned as a list, while
 * a failed lookup is returned unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeightSets.Queries.Handlers
{
    public class GetSelectionBasedOpinionsQueryHandler : IRequestHandler<GetSelectionBasedOpinionsQuery, Result<IReadOnlyCollection<WeightSetDto>, IValidationState>>
    {
        readonly IMediator _mediator;
        /// <summary>
        /// Each reviewer receives the whole selection plus one candidate weight set.
        /// </summary>
        readonly IEnumerable<Reviewer<IEnumerable<WeightSetDto>, WeightSetDto>> _targetReviewers;

        public GetSelectionBasedOpinionsQueryHandler(
            IMediator mediator,
            IEnumerable<Reviewer<IEnumerable<WeightSetDto>, WeightSetDto>> targetReviewers
        )
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _targetReviewers = targetReviewers ?? throw new ArgumentNullException(nameof(targetReviewers));
        }

        public async Task<Result<IReadOnlyCollection<WeightSetDto>, IValidationState>> Handle(GetSelectionBasedOpinionsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var availableWeightSets = await _mediator.Send(new GetAvailableWeightSetsQuery(), cancellationToken).ConfigureAwait(false);
            // A failed lookup is passed on as its validation state.
            if (availableWeightSets.IsFailure)
            {
                return Result.Failure<IReadOnlyCollection<WeightSetDto>, IValidationState>(availableWeightSets.Error);
            }

            var origionalWeightSets = availableWeightSets.Value;

            foreach (var ws in origionalWeightSets)
            {
                foreach (var reviewer in _targetReviewers)
                {
                    // Null reviewers in the sequence are skipped by the null-conditional call, and
                    // null opinions are skipped below.
                    var opinion = reviewer?.ExpressOpinion(request.SelectedWeightSets, ws);

                    if (opinion != null)
                    {
                        // At most one opinion of each runtime type is kept per weight set. If two
                        // reviewers return opinions of the same type, only the first is added, and
                        // an opinion of that type already present from the query blocks both. A
                        // weight set whose Opinions list is null gets nothing.
                        if (ws.Opinions != null && !ws.Opinions.Any(o => o.GetType() == opinion.GetType()))
                        {
                            ws.Opinions.Add(opinion);
                        }
                    }
                }
            }

            // The list converts implicitly to a successful result.
            return
                origionalWeightSets.ToList();
        }
    }
}
