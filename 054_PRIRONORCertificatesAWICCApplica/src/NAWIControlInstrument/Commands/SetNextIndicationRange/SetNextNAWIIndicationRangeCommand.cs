/*
 * Declares the MediatR request to move an indication to its next range, returning Unit or
 * validation errors.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNextIndicationRange;
public sealed record SetNextNAWIIndicationRangeCommand(Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;
