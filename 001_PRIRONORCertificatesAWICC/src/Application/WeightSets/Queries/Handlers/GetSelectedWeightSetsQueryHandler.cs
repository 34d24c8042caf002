/*
 * Handles the query for the certificate's selected weight sets. It opens a unit of work and loads
 * the weight sets from the repository. If the load fails, the repository's validation error is
 * returned unchanged. Otherwise each stored weight set is mapped to a DTO, its InUse flag is taken
 * from the repository's Used flag, and both UseCmv and the DTO collection are wrapped in Lockable
 * for the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.WeightSets.Queries.Handlers
{
    public class GetSelectedWeightSetsQueryHandler : IRequestHandler<GetSelectedWeightSetsQuery, Result<SelectedWeightSetsResponse, IValidationState>>
    {
        private readonly IUoWManager _uowManager;
        private readonly ICertificateWeightSetsRepository _selectedWeightSetsRepository;
        private readonly ITypeMapper<WeightSetEntity, WeightSetDto> _weightSetMapper;

        public GetSelectedWeightSetsQueryHandler(IUoWManager uowManager, ITypeMapper<WeightSetEntity, WeightSetDto> weightSetMapper, ICertificateWeightSetsRepository selectedWeightSetsRepository)
        {
            // Only the unit-of-work manager gets a null guard; the mapper and repository are
            // stored exactly as passed.
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _weightSetMapper = weightSetMapper;
            _selectedWeightSetsRepository = selectedWeightSetsRepository;
        }

        public async Task<Result<SelectedWeightSetsResponse, IValidationState>> Handle(GetSelectedWeightSetsQuery request, CancellationToken cancellationToken)
        {
            // The using declaration disposes the unit of work when Handle returns, on both the
            // failure and the success path.
            using var unitOfWork = _uowManager.CreateUnitOfWork();
            var weightSets = await _selectedWeightSetsRepository.GetCertificateWeightSets(cancellationToken).ConfigureAwait(true);
            if (weightSets.IsFailure)
            {
                // The failure is rebuilt for this handler's result type but carries the same
                // IValidationState error.
                return Result.Failure<SelectedWeightSetsResponse, IValidationState>(weightSets.Error);
            }
            var dto = new SelectedWeightSetsResponse
            {
                UseCmv = new Lockable<bool>(weightSets.Value.UseCmv),
                WeightSets = new Lockable<IReadOnlyCollection<WeightSetDto>>(Array.AsReadOnly(weightSets.Value.WeightSets.Select(x =>
                    {
                        var result = _weightSetMapper.Map(x.WeightSet);
                        // The mapper only sees the weight set, so usage is written onto the mapped
                        // DTO afterwards.
                        result.InUse = x.Used;
                        return result;
                    })
                    .ToArray()))
            };
            // The response converts implicitly to a successful Result.
            return dto;
        }
    }
}
