/*
 * Answers the shared selected-weight-sets query from the test equipment repository. After the
 * repository returns the weight-set equipment, the type mapper turns its entities into DTOs. These
 * are exposed as a read-only collection next to the UseCmv flag. A failed repository result is
 * returned as it is. The response matches the equipment variant's, except that
 * StoreForNextCertificate is not copied.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetSelectedWeightSets
{
    public sealed class GetSelectedWeightSetsQueryHandler :
        IRequestHandler<GetSelectedWeightSetsQuery, Result<SelectedWeightSetsResponse, IValidationState>>
    {
        private readonly ITestEquipmentRepository _testEquipmentRepository;
        private readonly ITypeMapper _mapper;

        public GetSelectedWeightSetsQueryHandler(
            ITestEquipmentRepository testEquipmentRepository,
            ITypeMapper mapper)
        {
            // Constructor arguments are checked at once, so a missing repository or mapper throws
            // when the handler is created rather than on its first query.
            _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<SelectedWeightSetsResponse, IValidationState>> Handle(
            GetSelectedWeightSetsQuery request,
            CancellationToken cancellationToken)
        {
            // The ReadOnlyCollection wraps the mapped List, so consumers cannot add or remove DTOs
            // through the response. Map runs only on a successful repository result.
            return _testEquipmentRepository
                .GetWeightSetsEquipmentAsync(cancellationToken)
                .Map(x => new SelectedWeightSetsResponse()
                {
                    WeightSets = new Lockable<IReadOnlyCollection<WeightSetDto>>(
                        new ReadOnlyCollection<WeightSetDto>(
                            _mapper.Map<IReadOnlyCollection<Domain.Context.TestEquipments.Entities.WeightSet>, List<WeightSetDto>>(x.WeightSets)),
                        false),
                    UseCmv = new Lockable<bool>(x.UseCmv, true)
                });
        }
    }
}
