/*
 * Serves the shared customer internal-memo query for this certificate by returning the
 * certificate's memo wrapped in a Lockable. If the repository returns a failure, that failure is
 * passed back unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    public class GetInternalMemoQueryHandler : IRequestHandler<GetCustomerInternalMemoQuery, Result<Lockable<string>, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public GetInternalMemoQueryHandler(ICertificateRepository certificateRepository)
        {
            // The dependency is checked with a null-coalescing throw, so a null repository raises
            // ArgumentNullException when the handler is constructed.
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<Lockable<string>, IValidationState>> Handle(GetCustomerInternalMemoQuery request,
            CancellationToken cancellationToken)
        {
            // The awaited result is mapped only on success. The request is never read, and
            // Lockable.Create always receives the memo together with a fixed false flag.
            return (await _certificateRepository.GetAsync(cancellationToken)
                .ConfigureAwait(false))
                .Map(cert => Lockable.Create(cert.Memo, false));
        }
    }
}
