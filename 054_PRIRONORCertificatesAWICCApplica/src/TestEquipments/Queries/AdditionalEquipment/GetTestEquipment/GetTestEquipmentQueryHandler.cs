/*
 * Returns the stored additional-equipment set as a DTO and falls back to AWICC spec data when
 * nothing is stored. The repository read, the fallback and the adjustment are chained as
 * validation Results, so a failure state from the repository or the mapping steps ends the chain
 * and is returned as the error. For the spec-data path, the mapped list is then narrowed to
 * entries the equipment service also reports as allowed.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.AdditionalEquipment.GetTestEquipment
{
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using Domain.Context.TestEquipments.Aggregates;
    using Domain.Context.TestEquipments.Contracts;
    using Domain.Context.TestEquipments.ReadModels;
    using MediatR;
    using NorreRo.Common.Application.AdditionalEquipment.Dtos;
    using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
    using NorreRo.Common.Domain.Extensions;
    using Shared.Repositories;
    using Shared.Application.Equipment.Dtos;
    using Application.Context.Common.Services;
    using Application.Context.Common.SpecData;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TypeMapping;

    public class GetTestEquipmentQueryHandler : IRequestHandler<GetTestEquipmentQuery, Result<AdditionalEquipmentSetDto, IValidationState>>
    {
        private readonly IAdditionalEquipmentSetRepository _equipmentSetRepository;
        private readonly IAwiccSpecDataService _awiccSpecDataService;
        private readonly ITypeMapper _typeMapper;
        private readonly IEquipmentService _equipmentService;

        public GetTestEquipmentQueryHandler(
            IAdditionalEquipmentSetRepository equipmentSetRepository,
            ITypeMapper typeMapper,
            IAwiccSpecDataService awiccSpecDataService,
            IEquipmentService equipmentService)
        {
            _equipmentSetRepository = equipmentSetRepository ?? throw new ArgumentNullException(nameof(equipmentSetRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _awiccSpecDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
            _equipmentService = equipmentService ?? throw new ArgumentNullException(nameof(equipmentService));
        }

        public async Task<Result<AdditionalEquipmentSetDto, IValidationState>> Handle(GetTestEquipmentQuery request, CancellationToken cancellationToken)
        {
            // A null request throws at once instead of becoming a validation failure.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(_ => _equipmentSetRepository.GetAsync(cancellationToken))
                .Bind(async eq =>
                {
                    // A stored set takes precedence, and spec data is read only when the
                    // repository returns null.
                    if (eq != null)
                    {
                        return _typeMapper.Map<AdditionalEquipmentSet, AdditionalEquipmentSetDto>(eq);
                    }

                    var specData = await _awiccSpecDataService
                        .GetAdditionalEquipmentAsync(cancellationToken)
                        .ConfigureAwait(false);

                    // The spec data is wrapped in a Result so that mapping and adjustment stay in
                    // the chain. Tap changes the DTO in place and passes that same DTO on as the
                    // result.
                    return ValidationStateBuilder.Pure(specData)
                        .Bind(specEq => ValidationStateBuilder.Pure(_typeMapper.Map<AdditionaEquipmentSetSpecDataReadModel, AdditionalEquipmentSetDto>(specEq))
                            .Tap(dto => AdjustSpecDataEquipment(dto)));
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Keeps only the allowed equipment that matches a spec entry on both Id and Type. For
        /// example, spec entries {1, A} and {2, B} checked against allowed {1, A} and {2, C} leave
        /// just {1, A}. The kept entries are the service's own DTOs. If nothing matches, the spec
        /// list is left as it was rather than emptied.
        /// </summary>
        private void AdjustSpecDataEquipment(AdditionalEquipmentSetDto equipmentSetDto)
        {
            _equipmentService
                .GetAllAllowedEquipment()
                .Map(all
                    => all.Where(eq
                        => equipmentSetDto != null && equipmentSetDto.EquipmentSet.Any(specEq
                            => specEq.Id == eq.Id && specEq.Type == eq.Type)))
                .TapIf(res => res.Any(), res => equipmentSetDto.EquipmentSet = res.ToReadOnlyCollection());
        }
    }
}
