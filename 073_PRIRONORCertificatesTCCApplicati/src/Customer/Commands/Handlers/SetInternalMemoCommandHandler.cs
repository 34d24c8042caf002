/*
 * Stores an internal memo on the certificate being edited and then refreshes temporary storage
 * with that certificate. Loading the certificate, SetMemo's validation and the storage write run
 * in that order, and the first failure becomes the returned validation result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;

namespace PRIRONOR.Certificates.TCC.Application.Customer.Commands.Handlers
{
    public class SetInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;

        public SetInternalMemoCommandHandler(ICertificateRepository certificateRepository, ITemporaryStorageUpdateService temporaryStorageService)
        {
            _certificateRepository = certificateRepository ?? throw new System.ArgumentNullException(nameof(certificateRepository));
            _temporaryStorageService = temporaryStorageService ?? throw new System.ArgumentNullException(nameof(temporaryStorageService));
        }
        
        public async Task<Result<Unit, IValidationState>> Handle(SetInternalMemoCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a validation failure.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // If GetAsync fails, Check skips SetMemo and that failure is returned as it is. The
            // Tap hangs off SetMemo's result, so a rejected memo leaves temporary storage
            // untouched. Otherwise Check returns the loaded certificate, and AsUnit discards it.
            var certificateResult = await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false);
            // The certificate is stored with its memo, so a suspended certificate resumes with it.
            return await certificateResult.Check((cert) => cert.SetMemo(request.Memo)
                .Tap(() => _temporaryStorageService.UpdateStorage(cert, cancellationToken)))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
