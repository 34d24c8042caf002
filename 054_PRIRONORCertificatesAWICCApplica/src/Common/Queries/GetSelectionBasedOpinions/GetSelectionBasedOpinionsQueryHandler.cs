/*
 * Answers the selection-based opinions query by sending a parameterless
 * GetAvailableWeightSetsQuery through the mediator and returning its result as a read-only
 * collection of weight sets. The incoming query is only checked for null; none of its contents are
 * used.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetSelectionBasedOpinions
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using global::MediatR;
    using Shared.Application.WeightSets.Queries;
    using Shared.Domain.WeightSets.Dto;

    /// <summary>
    ///     Get selection based opinions query handler.
    /// </summary>
    public class GetSelectionBasedOpinionsQueryHandler : IRequestHandler<GetSelectionBasedOpinionsQuery,
        Result<IReadOnlyCollection<WeightSetDto>, IValidationState>>
    {
        /// <summary>
        ///     Mediatr.
        /// </summary>
        private readonly IMediator _mediator;

        public GetSelectionBasedOpinionsQueryHandler(IMediator mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        /// <inheritdoc />
        public Task<Result<IReadOnlyCollection<WeightSetDto>, IValidationState>>
            Handle(GetSelectionBasedOpinionsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Map only transforms a successful result, so a failure's IValidationState from the
            // inner query passes through unchanged, and the cancellation token is forwarded with
            // the send.
            return _mediator.Send(new GetAvailableWeightSetsQuery(), cancellationToken)
               .Map(ws => (IReadOnlyCollection<WeightSetDto>) ws);
        }
    }
}
