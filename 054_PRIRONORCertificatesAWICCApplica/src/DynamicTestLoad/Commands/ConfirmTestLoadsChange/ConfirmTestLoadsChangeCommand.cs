/*
 * Declares the MediatR command that carries a single confirmation flag, false unless set, and
 * yields a Unit result or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.ConfirmTestLoadsChange;

public record ConfirmTestLoadsChangeCommand(bool Confirmed = false)
    : IRequest<Result<Unit, IValidationState>>;
