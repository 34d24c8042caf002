/*
 * Defines a MediatR request carrying a device id plus certificate id, path and code, answered by
 * Unit on success or an IValidationState on failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands
{
    public record ResumeCertificateCommand(long DeviceId, string CertificateId, string CertificatePath, string CertificateCode) : IRequest<Result<Unit, IValidationState>>;
}
