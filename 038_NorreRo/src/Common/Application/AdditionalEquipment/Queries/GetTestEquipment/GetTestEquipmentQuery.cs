/*
 * A parameterless MediatR query whose handler returns the test equipment set DTO, or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;

public record GetTestEquipmentQuery
    : IRequest<Result<AdditionalEquipmentSetDto, IValidationState>>;
