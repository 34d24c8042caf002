using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.Customer.Commands.Handlers
{
    public class SetInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetInternalMemoCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new System.ArgumentNullException(nameof(certificateRepository));
        }
        
        /// <summary>
        /// Sets the memo on the loaded certificate; a repository or domain failure is returned as
        /// the result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetInternalMemoCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            var certificateResult = await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false);
            // Nothing is written to temporary storage here, so the memo change lives only on the
            // loaded aggregate.
            return certificateResult.Check((cert) => cert.SetMemo(request.Memo))
                .AsUnit();
        }
    }
}
