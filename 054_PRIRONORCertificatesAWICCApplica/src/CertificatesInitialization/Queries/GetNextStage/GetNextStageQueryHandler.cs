/*
 * Handles the next-stage query by passing the read-model repository's result straight back,
 * whether a success string or a validation state, with no mapping. The request object carries no
 * data and is not read.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetNextStage
{
    public class GetNextStageQueryHandler : IRequestHandler<GetNextStageQuery, Result<string, IValidationState>>
    {
        private readonly ICertificateReadModelRepository _certificatesInitializationRepository;

        public GetNextStageQueryHandler(ICertificateReadModelRepository readModelCertificateRepository)
        {
            _certificatesInitializationRepository = readModelCertificateRepository;
        }

        public async Task<Result<string, IValidationState>> Handle(GetNextStageQuery request, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context.
            return await _certificatesInitializationRepository.GetNextStage(cancellationToken).ConfigureAwait(false);
        }

    }
}
