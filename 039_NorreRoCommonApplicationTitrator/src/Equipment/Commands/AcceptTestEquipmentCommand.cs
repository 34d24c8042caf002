using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

namespace NorreRo.Common.Application.Titrators.Equipment.Commands;

/// <summary>
/// Represents a command to accept a selected test equipment.
/// </summary>
/// <param name="Equipment">The selected equipment.</param>
public record AcceptTestEquipmentCommand(IReadOnlyCollection<EquipmentDto> Equipment): IRequest<Result<Unit, IValidationState>>;
