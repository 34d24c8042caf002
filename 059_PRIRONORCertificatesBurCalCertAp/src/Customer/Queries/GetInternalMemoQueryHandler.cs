/*
 * Answers an internal-memo query. It loads the certificate and, on success, returns its memo as an
 * unlocked lockable string; a failed load passes through unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Application.Customer.Queries
{
    public class GetInternalMemoQueryHandler : IRequestHandler<GetCustomerInternalMemoQuery, Result<Lockable<string>, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public GetInternalMemoQueryHandler(ICertificateRepository certificateRepository)
        {
            // Fails when the handler is built if no repository is given.
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<Lockable<string>, IValidationState>> Handle(
            GetCustomerInternalMemoQuery request,
            CancellationToken cancellationToken)
        {
            // The request is not read, so the memo always comes from the certificate the
            // repository returns.
            var entity = await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false);

            // The lock flag false leaves the memo editable, which matches the set-memo command
            // writing it back.
            return entity
                .Map((cert) => Lockable.Create(cert.Memo, false));
        }
    }
}
