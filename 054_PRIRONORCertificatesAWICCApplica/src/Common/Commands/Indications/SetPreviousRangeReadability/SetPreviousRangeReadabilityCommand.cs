/*
 * Defines a MediatR request with the same four fields and response type as
 * SetNextRangeReadabilityCommand.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Commands.Indications.SetPreviousRangeReadability;

/// <summary>
/// MediatR routes requests by their type, so this command reaches its own handler even though its
/// fields match the next-range command.
/// </summary>
public sealed record SetPreviousRangeReadabilityCommand(
    decimal Value,
    WeighingRangeId RangeId,
    int ConveyorNumber,
    AwiccTestType AwiccTestType
    ) : IRequest<Result<IndicationRangeSwitchSummaryDto, IValidationState>>;
