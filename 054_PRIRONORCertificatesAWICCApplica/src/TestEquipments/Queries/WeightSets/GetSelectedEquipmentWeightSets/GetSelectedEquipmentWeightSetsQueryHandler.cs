/*
 * Defines an empty query, its response and a handler that answers the query from the test
 * equipment repository. The handler loads the weight-set equipment. On success it maps the
 * weight-set entities to DTOs through the type mapper and wraps them in a read-only collection. It
 * also copies UseCmv and StoreForNextCertificate across. A failed repository result passes through
 * unchanged. The query carries no data, so every request results in the same read.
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
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetSelectedEquipmentWeightSets
{
    /// <summary>
    /// Has no members, and Handle never reads the request instance.
    /// </summary>
    public sealed record GetSelectedEquipmentWeightSetsQuery : IRequest<Result<SelectedEquipmentWeightSetsResponse, IValidationState>>
    {
    }

    /// <summary>
    /// Extends the shared selected-weight-sets response with one extra flag, so the shared query's
    /// handler returns the same shape without StoreForNextCertificate.
    /// </summary>
    public sealed record SelectedEquipmentWeightSetsResponse : PRIRONOR.Certificates.Shared.Application.WeightSets.Queries.SelectedWeightSetsResponse
    {
        public bool StoreForNextCertificate { get; set; }
    }

    public sealed class GetSelectedEquipmentWeightSetsQueryHandler :
        IRequestHandler<GetSelectedEquipmentWeightSetsQuery, Result<SelectedEquipmentWeightSetsResponse, IValidationState>>
    {
        private readonly ITestEquipmentRepository _testEquipmentRepository;
        private readonly ITypeMapper _mapper;

        public GetSelectedEquipmentWeightSetsQueryHandler(
            ITestEquipmentRepository testEquipmentRepository,
            ITypeMapper mapper)
        {
            // Both dependencies are checked here, so a missing one fails when the handler is
            // built, not on the first query.
            _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<SelectedEquipmentWeightSetsResponse, IValidationState>> Handle(
            GetSelectedEquipmentWeightSetsQuery request,
            CancellationToken cancellationToken)
        {
            // Map from CSharpFunctionalExtensions runs the lambda only when the repository result
            // is a success. WeightSets gets false as the Lockable's second argument and UseCmv
            // gets true, matching the sibling GetSelectedWeightSets handler.
            return _testEquipmentRepository
                .GetWeightSetsEquipmentAsync(cancellationToken)
                .Map(x => new SelectedEquipmentWeightSetsResponse()
                {
                    WeightSets = new Lockable<IReadOnlyCollection<WeightSetDto>>(
                        new ReadOnlyCollection<WeightSetDto>(
                            _mapper.Map<IReadOnlyCollection<Domain.Context.TestEquipments.Entities.WeightSet>, List<WeightSetDto>>(x.WeightSets)),
                        false),
                    UseCmv = new Lockable<bool>(x.UseCmv, true),
                    StoreForNextCertificate = x.StoreForNextCertificate
                });
        }
    }
}
