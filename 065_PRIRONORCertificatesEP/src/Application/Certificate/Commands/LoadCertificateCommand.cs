/*
 * A request to load a certificate for a device, answered with Unit or a validation state; its
 * init-only properties are fixed once the object initializer runs.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands
{
    public class LoadCertificateCommand : IRequest<Result<Unit, IValidationState>>
    {
        public int DeviceId { get; init; }
        public string CertificateId { get; init; }
        public string CertificateCode { get; init; }
        public string CertificatePath { get; init; }
        public string Memo { get; init; }
    }
}
