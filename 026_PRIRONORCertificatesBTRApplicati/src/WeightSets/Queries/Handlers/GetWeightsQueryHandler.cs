/*
 * Returns weight-set item DTOs for the weight ids in a query. It loads all certificate weight sets
 * and looks up each requested id. It combines the lookups into one validation result and maps the
 * found items to DTOs only when that combined result succeeds.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries.Handlers;

public class GetWeightsQueryHandler : IRequestHandler<GetWeightsQuery, Result<WeightSetItemDto[], IValidationState>>
{
	private readonly ICertificateWeightSetsRepository _cerificateWeightSetsRepo;
    private readonly ITypeMapper<WeightSetItemObject, WeightSetItemDto> _weightsMapper;

    public GetWeightsQueryHandler(
		ITypeMapper<WeightSetItemObject, WeightSetItemDto> weightsMapper,
		ICertificateWeightSetsRepository certificateRepository)
	{
        _weightsMapper = weightsMapper ?? throw new ArgumentNullException(nameof(weightsMapper));
        _cerificateWeightSetsRepo = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
	}
	public async Task<Result<WeightSetItemDto[], IValidationState>> Handle(GetWeightsQuery request, CancellationToken cancellationToken)
	{
		if (request == null)
		{
			throw new ArgumentNullException(nameof(request));
		}

		// A failure from the repository is returned as it is, and then no lookups or mapping run.
		return (await _cerificateWeightSetsRepo.GetCertificateWeightSets(cancellationToken).ConfigureAwait(false))
			.Bind(weightSets =>
			{
                 // The fold starts from an empty list made by Pure and appends each lookup's item
                 // in the order of the requested ids. Bind builds the DTO array from that list
                 // only on success. An empty WeightIds yields an empty array.
                 return ValidationStateBuilder.Fold<WeightSetItemObject, LinkedList<WeightSetItemObject>>(
                         request.WeightIds.Select(x => weightSets.FindWeight(x)),
                         LinkedList.Append<WeightSetItemObject>,
                         ValidationStateBuilder.Pure<LinkedList<WeightSetItemObject>>())
                     .Bind(coll => ValidationStateBuilder.Pure(coll.Select(x => _weightsMapper.Map(x)).ToArray()));
            });

    }
}
