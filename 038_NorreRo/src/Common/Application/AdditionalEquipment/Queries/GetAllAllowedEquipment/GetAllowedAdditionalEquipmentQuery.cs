/*
 * Declares two parameterless MediatR queries, one for the allowed equipment types and one for the
 * equipment configuration DTO.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.ObjectModel;

namespace NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;

/// <summary>
/// Failures arrive as the IValidationState error side of the Result.
/// </summary>
public record GetAllowedAdditionalEquipmentQuery :
    IRequest<Result<ReadOnlyCollection<EquipmentType>, IValidationState>>;

public record GetEquipmentConfigurationQuery :
    IRequest<Result<EquipmentConfigDto, IValidationState>>;
