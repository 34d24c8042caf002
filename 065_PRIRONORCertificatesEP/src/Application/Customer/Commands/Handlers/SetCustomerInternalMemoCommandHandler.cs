/*
 * Handles the set-internal-memo command by fetching the certificate model from the certificate
 * repository and calling SetMemo on it with the command's memo.
 */
using System;
using System.Threading;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;

namespace PRIRONOR.Certificates.EP.Application.Customer.Commands.Handlers
{
    using System.Threading.Tasks;
    using EP.Repositories;
    using MediatR;

    public class SetCustomerInternalMemoCommandHandler : AsyncRequestHandler<SetCustomerInternalMemoCommand>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetCustomerInternalMemoCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        protected override async Task Handle(SetCustomerInternalMemoCommand request, CancellationToken cancellationToken)
        {
            if(request is null) throw new ArgumentNullException(nameof(request));
            // The fetch takes only the token and no id, so the memo goes onto whichever
            // certificate model the repository returns; a null request is rejected before any
            // fetch.
            var certificate = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);

            certificate.SetMemo(request.InternalMemo);
        }
    }
}
