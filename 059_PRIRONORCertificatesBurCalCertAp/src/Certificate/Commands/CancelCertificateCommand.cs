/*
 * Parameterless MediatR request whose handler answers with Unit on success or an IValidationState
 * on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;

public record CancelCertificateCommand : IRequest<Result<Unit, IValidationState>>;
