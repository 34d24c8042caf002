/*
 * Answers the equipment configuration query with a fixed configuration. It takes the allowed types
 * from AllowedEquipment.Types, sets multi-selection off, and returns the result as an already
 * successful result. There is no I/O, so neither the request nor the cancellation token is used.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;
using NorreRo.Common.Application.Titrators.Equipment.Dtos;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.ValueObjects;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Queries
{
    public class GetAllowedAdditionalEquipmentHandler : IRequestHandler<GetEquipmentConfigurationQuery, Result<EquipmentConfigDto, IValidationState>>
    {
        public GetAllowedAdditionalEquipmentHandler() { }

        public Task<Result<EquipmentConfigDto, IValidationState>> Handle(GetEquipmentConfigurationQuery request, CancellationToken cancellationToken)
        {
            // The titrator-specific DTO is built here and later typed as its base
            // EquipmentConfigDto through Pure's type argument, which is what the handler signature
            // requires.
            var result = new TitatorEquipmentConfigDto
            {
                GroupedAllowedTypes = AllowedEquipment.Types.ToReadOnlyCollection(),
                IsMultiSelection = false
            };

            // Pure wraps the value in a success result, and ToCompletedTask returns it
            // synchronously as a finished task, so the method needs no async state machine.
            return ValidationStateBuilder
                .Pure<EquipmentConfigDto>(result)
                .ToCompletedTask();
        }
    }
}
