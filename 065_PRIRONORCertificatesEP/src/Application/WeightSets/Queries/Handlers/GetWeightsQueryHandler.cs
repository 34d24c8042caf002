/*
 * Looks up individual weights by id. After checking the request for null, it loads the
 * certificate's weight sets and looks up each requested id in them. The found items are gathered
 * into one linked list and mapped to an array of DTOs, with each step chained by Bind on the
 * validation result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeightSets.Queries.Handlers
{
    public class GetWeightsQueryHandler : IRequestHandler<GetWeightsQuery, Result<WeightSetItemDto[], IValidationState>>
    {
        readonly ICertificateWeightSetsRepository _cerificateWeightSetsRepo;
        readonly ITypeMapper<WeightSetItemObject, WeightSetItemDto> _weightsMapper;

        public GetWeightsQueryHandler(
            ITypeMapper<WeightSetItemObject, WeightSetItemDto> weightsMapper,
            ICertificateWeightSetsRepository certificateRepository
        )
        {
            _weightsMapper = weightsMapper ?? throw new ArgumentNullException(nameof(weightsMapper));
            _cerificateWeightSetsRepo = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<WeightSetItemDto[], IValidationState>> Handle(GetWeightsQuery request, CancellationToken cancellationToken)
        {
            return await
                ValidationStateBuilder
                .Pure()
                .AppendErrors(request.AutoRequireArgument(nameof(request))
                    .NotNull().Errors)

                .Bind(async (r) => await _cerificateWeightSetsRepo.GetCertificateWeightSets(cancellationToken).ConfigureAwait(true))

                .Bind((weightSets) =>
                {
                    return
                    request.WeightIds.Select(x => weightSets.FindWeight(x))
                    .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<WeightSetItemObject>>())

                    .Bind(coll => ValidationStateBuilder.Pure(
                            coll.Select(x => _weightsMapper.Map(x)).ToArray()
                        ));
                }).ConfigureAwait(true);
        }
    }
}
