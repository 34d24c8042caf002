/*
 * Answers the equipment-configuration query by asking the equipment service for the allowed types,
 * filtered by a predicate. The resulting list is wrapped in a configuration DTO. Map only
 * transforms a successful Result, so any validation failure from the service is returned unchanged
 * as the error.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.AdditionalEquipment.GetAllAllowedEquipment
{
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using Domain.Context.TestEquipments.Contracts;
    using MediatR;
    using NorreRo.Common.Application.AdditionalEquipment.Dtos;
    using NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;
    using Shared.Repositories;
    using Application.Context.Common.Services;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

    public class GetAllowedAdditionalEquipmentQueryHandler : IRequestHandler<GetEquipmentConfigurationQuery, Result<EquipmentConfigDto, IValidationState>>
    {
        private readonly IEquipmentService _equipmentService;

        public GetAllowedAdditionalEquipmentQueryHandler(IEquipmentService equipmentService)
        {
            // A missing service fails at construction rather than on the first query.
            _equipmentService = equipmentService ?? throw new ArgumentNullException(nameof(equipmentService));
        }

        public async Task<Result<EquipmentConfigDto, IValidationState>> Handle(GetEquipmentConfigurationQuery request, CancellationToken cancellationToken)
        {
            // Only the house (ambient) thermometer and the tachometer, the types AWICC's additional
            // equipment takes, are offered. Any other type is excluded even if the service allows it elsewhere.
            return await _equipmentService
                .GetAllAllowedEquipmentTypes(c=> c == EquipmentType.AmbientThermometer || c == EquipmentType.Tachometer)
                .Map(allowedTypes => new EquipmentConfigDto { AllowedTypes = allowedTypes, IsMultiSelection = true })
                .ConfigureAwait(false);
        }
    }
}
