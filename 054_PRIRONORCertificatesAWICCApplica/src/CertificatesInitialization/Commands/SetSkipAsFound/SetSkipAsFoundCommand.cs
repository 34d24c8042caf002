/*
 * Wraps one boolean as a MediatR request whose reply is Unit on success or an IValidationState on
 * failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetSkipAsFound;

public record SetSkipAsFoundCommand(bool SkipAsFound) : IRequest<Result<Unit, IValidationState>>;
