/*
 * MediatR request carrying one IndicationId to confirm on the stored pre-test, answered with a
 * unit result or validation errors.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmPreviousIndications
{
    public record ConfirmNAWIPreTestPreviousIndicationsCommand(Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;
}
