/*
 * MediatR request carrying one additional equipment set DTO, whose result holds Unit on success or
 * an IValidationState error.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.AdditionalEquipment.Commands.SetAdditionaEquipmentSet;

public sealed record SetAdditionalEquipmentSetCommand(
  AdditionalEquipmentSetDto AdditionalEquipmentSet)
  : IRequest<Result<Unit, IValidationState>>;
