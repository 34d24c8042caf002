/*
 * Answers the equipment-configuration query. It loads the equipment aggregate, takes its available
 * equipment, and describes each item by its component types and equipment type. The result is
 * returned as a single-selection titrator configuration. A failure at the load or availability
 * step passes through as the validation state, and no DTO is built.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;
using NorreRo.Common.Application.Titrators.Equipment.Dtos;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Queries
{
    public class GetEquipmentConfigurationQueryHandler : IRequestHandler<GetEquipmentConfigurationQuery, Result<EquipmentConfigDto, IValidationState>>
    {
        private readonly IEquipmentRepository _equipmentRepository;

        public GetEquipmentConfigurationQueryHandler(IEquipmentRepository equipmentRepository)
        {
            _equipmentRepository = equipmentRepository ?? throw new ArgumentNullException(nameof(equipmentRepository));
        }

        public async Task<Result<EquipmentConfigDto, IValidationState>> Handle(GetEquipmentConfigurationQuery request, CancellationToken cancellationToken)
        {
            // The chain runs on the Task-returning result, so a single await covers loading,
            // availability and projection.
            return await _equipmentRepository.GetAsync(cancellationToken)
                .Bind(agg => agg.GetAvailableEquipment())
                .Map(eq => (EquipmentConfigDto)new TitatorEquipmentConfigDto
                {
                    // Each available item yields one tuple in order, and Select does not merge
                    // duplicates. Two items of the same equipment type therefore give two entries.
                    GroupedAllowedTypes = eq.Select(e => (e.Descriptor.ComponentTypes, e.Descriptor.EquipmentType)).ToReadOnlyCollection(),
                    IsMultiSelection = false,
                })
                .ConfigureAwait(false);
        }
    }
}
