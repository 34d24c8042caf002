using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetLeftUSBData;

/// <summary>
/// Command to set tested result data received from the left USB device
/// </summary>
/// <param name="Indications">The indications received from USB</param>
/// <param name="ConveyorNumber">The conveyor number</param>
/// <param name="LaneNumber">The lane number</param>
/// <param name="ArticleId">The article ID</param>
/// <param name="Stage">The test stage</param>
public record SetDynamicEccentricityLeftUSBCommand
(
    IEnumerable<IndicationUSBDataDto> Indications,
    int ConveyorNumber,
    int LaneNumber,
    string ArticleId,
    string Stage
) : IRequest<Result<Unit, IValidationState>>;
