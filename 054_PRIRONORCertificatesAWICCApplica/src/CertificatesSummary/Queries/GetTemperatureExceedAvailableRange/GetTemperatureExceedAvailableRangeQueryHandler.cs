/*
 * Reports whether the stored certificate's temperature range exceeds its available value. It loads
 * the certificate through ICertificateRepository and reduces it to a bool. A repository failure
 * comes back as the failed Result, unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetTemperatureExceedAvailableRange
{
    public class GetTemperatureExceedAvailableRangeQueryHandler : IRequestHandler<GetTemperatureExceedAvailableRangeQuery, Result<bool, IValidationState>>
    {
        private ICertificateRepository _certificateRepository;

        public GetTemperatureExceedAvailableRangeQueryHandler(ICertificateRepository certificateRepository) 
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// Returns the repository task chained with Map directly, without async or await.
        /// </summary>
        public Task<Result<bool, IValidationState>> Handle(GetTemperatureExceedAvailableRangeQuery request, CancellationToken cancellationToken)
        {
            // Comparing with true gives true only for a true flag. Any other value, including null
            // if the flag is nullable, gives false.
            return _certificateRepository.GetAsync(cancellationToken)
                .Map(cert => cert.TemperatureRangeExceedsAvailableValue == true);
        }
    }
}
