/*
 * Parameterless MediatR request for completing a certificate; success yields Unit, failure an
 * IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;

public record CompleteCertificateCommand : IRequest<Result<Unit, IValidationState>>;
