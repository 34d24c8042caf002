/*
 * Answers the certificate-info query with the stored certificate's id value and certificate mode.
 * When the repository returns a failure, Map leaves it unchanged and it becomes the handler's
 * result.
 */
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    public class GetCertificateInfoHandler : IRequestHandler<GetCertificateInfoQuery, Result<GetCertificateInfoResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public GetCertificateInfoHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
        }

        public async Task<Result<GetCertificateInfoResponse, IValidationState>> Handle(
            GetCertificateInfoQuery request,
            CancellationToken cancellationToken)
        {
            // The request is not read, and the certificate comes from the repository without any
            // key, so each call returns the same stored certificate.
            return await _certificateRepository.GetAsync(cancellationToken)
                .Map(cert => new GetCertificateInfoResponse(
                    cert.Id.Value, cert.CertificateMode
                )).ConfigureAwait(false);

        }
    }
}
