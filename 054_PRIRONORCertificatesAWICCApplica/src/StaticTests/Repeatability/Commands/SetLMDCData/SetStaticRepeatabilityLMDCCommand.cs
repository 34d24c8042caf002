/*
 * MediatR request carrying weighing indication records for a static repeatability test, addressed
 * by conveyor number, lane number and range number.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetLMDCData;

/// <summary>
/// Like the indication-value command, success yields only Unit and failure yields an
/// IValidationState.
/// </summary>
public record SetStaticRepeatabilityLMDCCommand(
    IEnumerable<WeighingIndicationRecordDto> Indications,
    int ConveyorNumber,
    int LaneNumber,
    int RangeNo)
    : IRequest<Result<Unit, IValidationState>>;
