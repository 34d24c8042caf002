/*
 * Applies a requested device location to the stored certificate and mirrors it into temporary
 * storage. The certificate aggregate is loaded first, and the location parts are passed to
 * SetDeviceLocation as a candidate. Only if the aggregate accepts the location is the updated
 * DeviceLocation pushed to ITemporaryStorageUpdateService.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

public sealed class SaveDeviceLocationCommandHandler : IRequestHandler<SaveDeviceLocationCommand, Result<Unit, IValidationState>>
{
    private readonly ICertificateRepository _certRepository;
    private readonly ITemporaryStorageUpdateService _temporaryStorageUpdateService;

    public SaveDeviceLocationCommandHandler(
        ICertificateRepository certRepository,
        ITemporaryStorageUpdateService temporaryStorageUpdateService)
    {
        _certRepository = certRepository.ThrowIfNull(nameof(certRepository));
        _temporaryStorageUpdateService = temporaryStorageUpdateService.ThrowIfNull(nameof(temporaryStorageUpdateService));
    }

    public async Task<Result<Unit, IValidationState>> Handle(SaveDeviceLocationCommand request, CancellationToken cancellationToken)
    {
        request.ThrowIfNull(nameof(request));

        // GetAsync is awaited on its own because its Result is the start of the chain. A failed
        // load skips both the location change and the storage update.
        return await ValidationStateBuilder.AsUnit((await _certRepository.GetAsync(cancellationToken).ConfigureAwait(false))
            .Check(aggregate => aggregate.SetDeviceLocation(new DeviceLocationCandidate(request.Location?.Building, request.Location?.Floor, request.Location?.Room)))
            .Tap(async aggregate => await _temporaryStorageUpdateService.UpdateStorage(aggregate.DeviceLocation, cancellationToken).ConfigureAwait(false))).ConfigureAwait(false);
    }
}
