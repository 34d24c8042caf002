/*
 * Answers the internal-memo query by loading the certificate model and returning its Memo wrapped
 * in a Lockable<string>, with false as the second constructor argument. The result is always a
 * success value, and the memo is wrapped as it is, null included.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Customer.Queries.Handlers {
    public class GetCustomerInternalMemoQueryHandler : IRequestHandler<GetCustomerInternalMemoQuery, Result<Lockable<string>, IValidationState>> {
        private readonly ICertificateRepository _certificateRepository;

        #region Constructor

        public GetCustomerInternalMemoQueryHandler(
            ICertificateRepository certificateRepository) =>
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));

        #endregion

        #region Public interface

        public async Task<Result<Lockable<string>, IValidationState>> Handle(
            GetCustomerInternalMemoQuery request,
            CancellationToken cancellationToken) {
            // Only a null request is rejected; the query carries no fields to check.
            if(request == null) {
                throw new ArgumentNullException(nameof(request));
            }

            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken)
                .ConfigureAwait(false);

            // The second argument is fixed at false on every call, whatever the model's state.
            return new Lockable<string>(certificateModel.Memo, false);
        }
        #endregion
    }
    
    
}
