using System;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetNextIndicationRange;

/// <summary>
/// Command for setting the next indication range for dynamic eccentricity
/// </summary>
/// <param name="Stage">The test stage</param>
/// <param name="ArticleId">The article ID</param>
/// <param name="ConveyorNumber">The conveyor number</param>
/// <param name="LaneNumber">The lane number</param>
/// <param name="IndicationId">The ID of the indication</param>
public record SetNextDynamicEccentricityIndicationRangeCommand(
    string Stage, 
    string ArticleId, 
    int ConveyorNumber, 
    int LaneNumber, 
    Guid IndicationId
) : IRequest<Result<Unit, IValidationState>>;
