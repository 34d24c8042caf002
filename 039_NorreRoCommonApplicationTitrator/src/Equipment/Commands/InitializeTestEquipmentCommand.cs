using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.Titrators.Equipment.Commands;

/// <summary>
/// Represents a command to find test equipment.
/// </summary>
public record InitializeTestEquipmentCommand : IRequest<Result<Unit, IValidationState>>;
