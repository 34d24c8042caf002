/*
 * Handles the skip-as-found query by returning the read-model repository's boolean result
 * unchanged. The request carries no data, and no mapping or checks are applied.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetSkipAsFound
{
    public class GetSkipAsFoundQueryHandler : IRequestHandler<GetSkipAsFoundQuery, Result<bool, IValidationState>>
    {
        private readonly ICertificateReadModelRepository _readModelCertificateRepository;
        public GetSkipAsFoundQueryHandler(ICertificateReadModelRepository readModelCertificateRepository)
        {
            _readModelCertificateRepository = readModelCertificateRepository;
        }
        
        public async Task<Result<bool, IValidationState>> Handle(GetSkipAsFoundQuery request, CancellationToken cancellationToken)
        {
            // A failure from the repository reaches the caller as the same validation state,
            // because the result is awaited and returned without Map or Bind.
            return await _readModelCertificateRepository.GetSkipAsFound(cancellationToken).ConfigureAwait(false);
        }
    }
}
