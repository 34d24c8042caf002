/*
 * A MediatR request that carries the USB-read indications for one conveyor lane and article. Its
 * handler answers with Unit on success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetUSBData
{
    public record SetDynamicRepeatabilityUSBCommand(
        IEnumerable<IndicationUSBDataDto> Indications,
        int ConveyorNumber,
        int LaneNumber,
        string ArticleId) : IRequest<Result<Unit, IValidationState>>;
}
