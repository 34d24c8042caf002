/*
 * Handles the command to skip the as-left tests. It loads the certificate model and sets its
 * stages to AsFound only.
 */
using MediatR;

using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Commands.Handlers
{
    public class SkipAsLeftTestsCommandHandler : AsyncRequestHandler<SkipAsLeftTestsCommand>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SkipAsLeftTestsCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        protected override async Task Handle(SkipAsLeftTestsCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            else
            {
                var model = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
                // Only the AsFound stage is kept, which is how the as-left stage gets skipped. No
                // save call is made after this.
                model.ChangeStages(CertificateStages.AsFound);
            }
        }
    }
}
