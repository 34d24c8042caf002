/*
 * Request to revert one indication, identified by its id, answered by a unit result or a
 * validation state.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.RevertNAWIIndication;

using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using MediatR;

public record RevertNAWIIndicationCommand(Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;
