/*
 * MediatR request that carries weighing indication records for the left side of one conveyor lane,
 * article and stage.
 */
using System.Collections.Generic;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendLeftLMDCData;

/// <summary>
/// Indications accepts any IEnumerable sequence; a handler answers with Unit on success or an
/// IValidationState on failure.
/// </summary>
public record SetLeftDynamicEccentricityLMDCCommand(IEnumerable<WeighingIndicationRecordDto> Indications, int ConveyorNumber, int LaneNumber, string ArticleId, string Stage) : IRequest<Result<Unit, IValidationState>>;
