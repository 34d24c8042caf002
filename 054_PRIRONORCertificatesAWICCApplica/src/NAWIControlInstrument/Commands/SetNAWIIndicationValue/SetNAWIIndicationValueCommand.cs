/*
 * Request setting the indication with the given id to a decimal value, answered by a unit result
 * or a validation state.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWIIndicationValue;

using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using MediatR;

public record SetNAWIIndicationValueCommand(Guid IndicationId, decimal Value) : IRequest<Result<Unit, IValidationState>>;
