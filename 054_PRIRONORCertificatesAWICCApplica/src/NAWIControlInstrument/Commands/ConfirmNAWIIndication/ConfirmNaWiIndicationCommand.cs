/*
 * Carries the indication id, the decimal value to confirm and an optional reason for
 * ConfirmNAWIIndicationHandler.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmNAWIIndication;

public record ConfirmNAWIIndicationCommand(Guid IndicationId, decimal Value, string? Reason = null) : IRequest<Result<Unit, IValidationState>>;
