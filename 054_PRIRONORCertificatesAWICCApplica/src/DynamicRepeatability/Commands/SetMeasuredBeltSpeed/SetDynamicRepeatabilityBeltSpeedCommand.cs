/*
 * MediatR request carrying an optional, nullable measured belt speed for one stage, lane, conveyor
 * and article; failure yields a validation state.
 */
using MediatR;
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredBeltSpeed;

public record SetDynamicRepeatabilityBeltSpeedCommand
    (string Stage, int LaneNumber, int ConveyorNumber, string ArticleId, decimal? Value)
    : IRequest<Result<Unit, IValidationState>>;
