/*
 * MediatR request that carries a measured outfeed belt speed, keyed the same way as the infeed
 * command.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredOutfeedBeltSpeed;

/// <summary>
/// A null Value is allowed; failure comes back as an IValidationState rather than an exception.
/// </summary>
public record SetDynamicRepeatabilityOutfeedBeltSpeedCommand(string Stage, int LaneNumber, int ConveyorNumber, string ArticleId, Decimal? Value) : IRequest<Result<Unit, IValidationState>>;
