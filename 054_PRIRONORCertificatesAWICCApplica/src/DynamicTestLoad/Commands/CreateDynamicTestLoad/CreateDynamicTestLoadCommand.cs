/*
 * Declares a data-free MediatR command whose handler yields either a Unit result or a validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;

public record CreateDynamicTestLoadCommand()
    : IRequest<Result<Unit, IValidationState>>;
