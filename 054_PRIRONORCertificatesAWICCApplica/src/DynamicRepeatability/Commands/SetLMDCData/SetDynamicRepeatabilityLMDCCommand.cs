/*
 * MediatR request carrying weighing indication records for one conveyor, lane and article.
 */
using System.Collections.Generic;

using MediatR;
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetLMDCData;

/// <summary>
/// Success carries no value (Unit); failure returns the validation state instead.
/// </summary>
public record SetDynamicRepeatabilityLMDCCommand(
    IEnumerable<WeighingIndicationRecordDto> Indications,
    int ConveyorNumber,
    int LaneNumber,
    string ArticleId) : IRequest<Result<Unit, IValidationState>>;
