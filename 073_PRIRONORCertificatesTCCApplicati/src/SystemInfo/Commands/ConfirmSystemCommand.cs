/*
 * Parameterless MediatR request whose Result holds Unit on success or an IValidationState on
 * failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands;

public record ConfirmSystemCommand() : IRequest<Result<Unit, IValidationState>>;
