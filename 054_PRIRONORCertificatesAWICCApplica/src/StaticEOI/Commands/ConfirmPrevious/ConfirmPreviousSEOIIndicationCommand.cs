/*
 * Immutable MediatR request that carries a progress-state DTO and an indication Guid to its
 * registered handler.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmPrevious
{
    /// <summary>
    /// Success returns MediatR's Unit, which carries no value, and failures come back as an
    /// IValidationState.
    /// </summary>
    public record ConfirmPreviousSEOIIndicationCommand(StaticTestProgressStateDto State, Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;
}
