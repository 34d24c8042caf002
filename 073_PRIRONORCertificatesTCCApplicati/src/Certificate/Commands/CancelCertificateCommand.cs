/*
 * Parameterless MediatR request answered with Unit on success or a validation state on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands;

public record CancelCertificateCommand : IRequest<Result<Unit, IValidationState>>;
