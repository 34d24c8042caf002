/*
 * Replaces the current certificate's remarks with the text from the request and then copies the
 * accepted remarks into temporary storage. The certificate comes from the repository, and
 * SetRemarks validates the candidate. The storage update runs only if loading and validation both
 * succeed. Otherwise the failure comes back as the IValidationState.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;

using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using DDD.Core.Domain.Validation;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

public sealed class SetRemarksCommandHandler : IRequestHandler<SetRemarksCommand, Result<Unit, IValidationState>>
{
    private readonly ICertificateRepository _certificateRepository;
    private readonly ITemporaryStorageUpdateService _temporaryStorage;

    public SetRemarksCommandHandler(ICertificateRepository certificateRepository, 
                                    ITemporaryStorageUpdateService temporaryStorage)
    {
        _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
        _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
    }

    public async Task<Result<Unit, IValidationState>> Handle(SetRemarksCommand request, CancellationToken cancellationToken)
    {
        // A null request throws before the repository is queried.
        request.ThrowIfNull(nameof(request));
        
        // Check keeps the loaded certificate only when SetRemarks accepts the candidate. Tap then
        // stores cert.Remarks, the value the certificate now holds, rather than the raw request
        // text. AsUnit reduces the result to success or the validation state.
        return await ValidationStateBuilder.AsUnit(_certificateRepository.GetAsync(cancellationToken)
                                                             .Check(cert => cert.SetRemarks(new RemarksCandidate { Remarks = request.Remarks}))
                                                             .Tap(cert => _temporaryStorage.UpdateStorage<RemarksObject>(cert.Remarks, cancellationToken)))
                                                             .ConfigureAwait(false);
    }
}
