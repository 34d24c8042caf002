/*
 * Defines an immutable MediatR request for resuming a device's certificate.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands;

/// <summary>
/// Success returns Unit; failure returns an IValidationState.
/// </summary>
public record ResumeCertificateCommand(long DeviceId, string CertificateId, string CertificatePath, string CertificateCode)
  : IRequest<Result<Unit, IValidationState>>;
