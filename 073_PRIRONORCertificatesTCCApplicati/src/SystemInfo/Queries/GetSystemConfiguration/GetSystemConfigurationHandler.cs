/*
 * Answers the system-configuration query by loading the certificate from the certificate
 * repository and turning it into a single response flag. Map from CSharpFunctionalExtensions runs
 * the lambda only on success, so a failed IValidationState reaches the caller unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemConfiguration
{
    /// <inheritdoc />
    public class GetSystemConfigurationHandler
        : IRequestHandler<GetSystemConfigurationQuery, Result<GetSystemConfigurationResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        /// <summary>
        /// <see cref="GetSystemConfigurationHandler"/>
        /// </summary>
        public GetSystemConfigurationHandler(ICertificateRepository certificateRepository)
        {
            // The repository passes through ThrowIfNull before being stored; the handler keeps no
            // other state.
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
        }

        /// <inheritdoc />
        public async Task<Result<GetSystemConfigurationResponse, IValidationState>> Handle(GetSystemConfigurationQuery request, CancellationToken cancellationToken)
        {
            var result = await _certificateRepository.GetAsync(cancellationToken)
                .Map((cert) =>
                {
                    // ShowBuretteDrives is true only when the certificate mode equals H460; any
                    // other mode gives false.
                    return new GetSystemConfigurationResponse(
                        ShowBuretteDrives: cert.CertificateMode == TitratorCertificateMode.H460
                    );
                })
                .ConfigureAwait(false);

            return result;
        }
    }
}
