using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Queries.Handlers
{
    /// <summary>
    /// Returns the certificate's internal memo, as SetInternalMemoCommandHandler stores it.
    /// </summary>
    public class GetCustomerInternalMemoQueryHandler : IRequestHandler<GetCustomerInternalMemoQuery, Result<Lockable<string>, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public GetCustomerInternalMemoQueryHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<Lockable<string>, IValidationState>> Handle(GetCustomerInternalMemoQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            return (await _certificateRepository.GetCertificate(cancellationToken).ConfigureAwait(false))
                .Map(cert => Lockable.Create(cert.Memo, false));
        }
    }
}
