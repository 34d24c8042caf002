using CSharpFunctionalExtensions;

using MediatR;


using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;


using static PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects.TitratorCertificateMode;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    /// <summary>
    /// Carries no parameters, so all instances compare equal and the handler must resolve which
    /// certificate is current itself; validation failures come back in the IValidationState side of
    /// the Result.
    /// </summary>
    public record GetCertificateInfoQuery : IRequest<Result<GetCertificateInfoResponse, IValidationState>> { }

    /// <summary>
    /// Information related to certtificate type and mode
    /// </summary>
    /// <param name="CertificateId">The certificate identifier.</param>
    /// <param name="CertificateMode">The certificate mode.</param>
    public record GetCertificateInfoResponse(string CertificateId, TitratorCertificateMode CertificateMode);   
}
