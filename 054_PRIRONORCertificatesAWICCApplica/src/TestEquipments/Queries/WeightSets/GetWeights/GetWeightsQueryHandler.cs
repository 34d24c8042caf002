/*
 * Looks up weight-set items by ID and returns them as DTOs. The handler passes the request's IDs
 * to the item repository as an array and awaits the read models it returns. It maps each one
 * through the type mapper and wraps the resulting array as the query result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetWeights
{
    public class GetWeightsQueryHandler :
        IRequestHandler<GetWeightsQuery, Result<WeightSetItemDto[], IValidationState>>
    {
        private readonly IWeightSetItemRepository _weightSetItemRepository;
        private readonly ITypeMapper _mapper;

        public GetWeightsQueryHandler(
            IWeightSetItemRepository weightSetItemRepository,
            ITypeMapper mapper)
        {
            _weightSetItemRepository = weightSetItemRepository ?? throw new ArgumentNullException(nameof(weightSetItemRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Result<WeightSetItemDto[], IValidationState>> Handle(
            GetWeightsQuery request,
            CancellationToken cancellationToken)
        {
            // Checked before WeightIds is read, so a null request throws ArgumentNullException and
            // never reaches the repository.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Select keeps the repository's order, so the array holds one DTO per returned read
            // model in the same sequence. ConfigureAwait(false) lets the continuation run without
            // the captured context.
            WeightSetItemDto[] result = (await _weightSetItemRepository
                    .GetWeightSetItemsAsync(request.WeightIds.ToArray(), cancellationToken)
                    .ConfigureAwait(false))
                .Select(x => _mapper.Map<WeightSetItemReadModel, WeightSetItemDto>(x)).ToArray();

            // Repository or mapper exceptions propagate instead of becoming a validation state. An
            // empty lookup yields an empty array.
            return ValidationStateBuilder.Pure(result);
        }
    }
}
