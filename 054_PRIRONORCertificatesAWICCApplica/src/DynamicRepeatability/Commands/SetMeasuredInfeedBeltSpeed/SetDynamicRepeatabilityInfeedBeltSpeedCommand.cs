/*
 * MediatR request that carries a measured infeed belt speed for one stage, lane, conveyor and
 * article.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredInfeedBeltSpeed;

/// <summary>
/// Value may be null; the reply is Unit on success or an IValidationState on failure.
/// </summary>
public record SetDynamicRepeatabilityInfeedBeltSpeedCommand(string Stage, int LaneNumber, int ConveyorNumber, string ArticleId, Decimal? Value) : IRequest<Result<Unit, IValidationState>>;
