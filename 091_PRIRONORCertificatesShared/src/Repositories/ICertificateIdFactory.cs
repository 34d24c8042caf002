/*
 * Builds a CertificateId either from a sample flag and a certificate code, or from an existing id
 * string. It returns a validation state on failure.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface ICertificateIdFactory
    {
        Result<CertificateId, IValidationState> CreateCertificateId(bool sample, string certCode);
        Result<CertificateId, IValidationState> CreateCertificateId(string certificateId);
    }
}
