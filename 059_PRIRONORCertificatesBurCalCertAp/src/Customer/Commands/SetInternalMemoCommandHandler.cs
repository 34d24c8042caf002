using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Application.Customer.Commands
{
    public class SetInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetInternalMemoCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            SetInternalMemoCommand request,
            CancellationToken cancellationToken)
        {
            // A null request is a programming error and throws instead of becoming a validation
            // failure.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // Only the memo change on the loaded aggregate is performed here; no save call appears
            // in this handler.
            return ValidationStateBuilder.AsUnit((await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false))
                .Check<BurCalCertCertificateAggregate, Unit, IValidationState>((cert) =>
                {
                    return cert.SetMemo(request.Memo);
                }));
        }
    }
}
