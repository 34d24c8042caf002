/*
 * Answers the customer internal memo query by reading the memo from the certificate read-model
 * repository and wrapping a successful string in a Lockable; a failed result passes through with
 * its validation state unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries
{
    public class GetCustomerInternalMemoQueryHandler : IRequestHandler<GetCustomerInternalMemoQuery, Result<Lockable<string>, IValidationState>>
    {
        private readonly ICertificateReadModelRepository _readModelCertificateRepository;

        public GetCustomerInternalMemoQueryHandler(ICertificateReadModelRepository readModelCertificateRepository)            
        {
            // The repository is required when the handler is built, so Handle never has to guard
            // against a missing dependency.
            _readModelCertificateRepository = readModelCertificateRepository ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
        }

        public async Task<Result<Lockable<string>, IValidationState>> Handle(GetCustomerInternalMemoQuery request, CancellationToken cancellationToken)
        {
            // Map runs the lambda only on success, so a failure skips the Lockable wrap.
            return await _readModelCertificateRepository.GetInternalMemo(cancellationToken).Map(memo =>  new Lockable<string>(memo)).ConfigureAwait(false);
        }
    }
}
