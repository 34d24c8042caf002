/*
 * Resolves requested weight ids against the certificate's weight sets and returns them as DTOs.
 * The repository result is bound, so a load failure becomes the returned error. Each id is looked
 * up with FindWeight, and the lookups are folded into a linked list, starting from an empty list
 * wrapped by ValidationStateBuilder.Pure. The collected items are then mapped to an array of
 * WeightSetItemDto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.WeightSets.Queries.Handlers
{
    public class GetWeightsQueryHandler : IRequestHandler<GetWeightsQuery, Result<WeightSetItemDto[], IValidationState>>
    {
        private readonly IUoWManager _uowManager;
        private readonly ICertificateWeightSetsRepository _selectedWeightSetsRepository;
        private readonly ITypeMapper<WeightSetItemObject, WeightSetItemDto> _weightsMapper;
        public GetWeightsQueryHandler(IUoWManager uowManager, ICertificateWeightSetsRepository selectedWeightSetsRepository, ITypeMapper<WeightSetItemObject, WeightSetItemDto> weightsMapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _selectedWeightSetsRepository = selectedWeightSetsRepository;
            _weightsMapper = weightsMapper;
        }

        public async Task<Result<WeightSetItemDto[], IValidationState>> Handle(GetWeightsQuery request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed Result.
            if (request == null) throw new ArgumentNullException(nameof(request));
            // The unit of work stays open until the whole chain below has completed, because the
            // await happens inside this method.
            using var unitOfWork = _uowManager.CreateUnitOfWork();
            // Fold combines each per-id lookup result with the accumulated list through
            // LinkedList.Append. Mapping runs only when that combined state is a success.
            return (await _selectedWeightSetsRepository.GetCertificateWeightSets(cancellationToken).ConfigureAwait(true))
                .Bind(selectedWeightSets => request.WeightIds.Select(id => selectedWeightSets.FindWeight(id))
                    .Fold((coll, item) => PRIRONOR.Certificates.DDD.Core.Domain.Validation.LinkedList.Append(coll, item), ValidationStateBuilder.Pure<LinkedList<WeightSetItemObject>>())
                    .Bind(coll => ValidationStateBuilder.Pure(coll.Select(x => _weightsMapper.Map(x)).ToArray())));
        }
    }
}
