/*
 * Defines a MediatR request that carries weighing indication records alongside the conveyor, lane,
 * article ID and stage they are sent with.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendRightLMDCData
{
    /// <summary>
    /// As a positional record, two commands compare equal when all five values are equal; success
    /// yields Unit, failure an IValidationState.
    /// </summary>
    public record SetRightDynamicEccentricityLMDCCommand
    (
        IEnumerable<WeighingIndicationRecordDto> Indications,
        int ConveyorNumber,
        int LaneNumber,
        string ArticleId,
        string Stage
    ) : IRequest<Result<Unit, IValidationState>>;
}
