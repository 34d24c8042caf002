/*
 * Answers a selection-based opinions query by sending a query for all available weight sets
 * through the mediator and then, for each weight set, asking every injected reviewer for an
 * opinion given the request's selected weight sets. New opinions are added directly to each weight
 * set's own Opinions list. The handler then returns the weight sets as an array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Services.WeightSets;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries.Handlers
{
    public class GetSelectionBasedOpinionsQueryHandler : IRequestHandler<GetSelectionBasedOpinionsQuery, Result<IReadOnlyCollection<WeightSetDto>, IValidationState>>
    {
        private readonly IAvailableWeightSetsService _availableWeightSetsService;
        private readonly IMediator _mediator;
        /// <summary>
        /// Every reviewer in this sequence is asked about every weight set, so the work grows with
        /// the number of reviewers times the number of weight sets.
        /// </summary>
        private readonly IEnumerable<Reviewer<IEnumerable<WeightSetDto>, WeightSetDto>> _targetReviewers;

        public GetSelectionBasedOpinionsQueryHandler(
            IAvailableWeightSetsService availableWeightSetsService,
            IMediator mediator,
            IEnumerable<Reviewer<IEnumerable<WeightSetDto>, WeightSetDto>> targetReviewers)
        {
            _availableWeightSetsService = availableWeightSetsService ?? throw new System.ArgumentNullException(nameof(availableWeightSetsService));
            _mediator = mediator ?? throw new System.ArgumentNullException(nameof(mediator));
            _targetReviewers = targetReviewers ?? throw new System.ArgumentNullException(nameof(targetReviewers));
        }

        public async Task<Result<IReadOnlyCollection<WeightSetDto>, IValidationState>> Handle(
            GetSelectionBasedOpinionsQuery request,
            CancellationToken cancellationToken)
        {
            if(request is null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

            var availableWeightSetsResult =
                await _mediator.Send(new GetAvailableWeightSetsQuery(), cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);

            // Map runs the lambda only when the inner query succeeded; a failed result keeps its
            // validation state and passes through unchanged.
            return availableWeightSetsResult
                .Map(allWeightSets =>
                {
                    foreach(var weightSet in allWeightSets)
                    {
                        foreach(var reviewer in _targetReviewers)
                        {
                            // A null reviewer is skipped here, and a null opinion means that
                            // reviewer had nothing to add.
                            var opinion = reviewer?.ExpressOpinion(request.SelectedWeightSets, weightSet);
                            if(opinion != null)
                            {
                                // An opinion is kept only if the list has none of the same runtime
                                // type, so the first reviewer to produce that type wins. When
                                // Opinions is null, the comparison null == false is false and
                                // nothing is added.
                                if(weightSet.Opinions?.Any(o => o.GetType() == opinion.GetType()) == false)
                                {
                                    weightSet.Opinions.Add(opinion);
                                }
                            }
                        }
                    }
                    return allWeightSets.ToArray() as IReadOnlyCollection<WeightSetDto>;
                });
        }
    }
}
