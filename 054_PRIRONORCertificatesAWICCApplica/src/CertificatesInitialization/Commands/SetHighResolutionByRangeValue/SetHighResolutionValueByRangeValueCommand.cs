#nullable enable annotations
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRangeValue;

/// <summary>
/// Value is nullable decimal, so null can arrive; RangeNumber selects which numbered range of the
/// conveyor numbered ConveyorNumber the value targets.
/// </summary>
public record SetHighResolutionValueByRangeValueCommand(decimal? Value, int RangeNumber, int ConveyorNumber) : IRequest<Result<Unit, IValidationState>>;
