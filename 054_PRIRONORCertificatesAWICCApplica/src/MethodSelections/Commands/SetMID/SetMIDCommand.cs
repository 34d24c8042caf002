/*
 * MediatR request with one MID flag; success yields Unit, failure an IValidationState.
 */
using MediatR;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetMID;

public record SetMIDCommand(bool MID) : IRequest<Result<MediatR.Unit, IValidationState>>;
