/*
 * Reacts to accepted devices by loading the current import and, only when one exists, handing it
 * the serial numbers of those devices as secondary devices. The import is persisted only if
 * HandleDevicesChanged succeeds. Because Handle returns a plain Task, the final Result is
 * discarded, so a failed update or save is not reported back to whoever published the
 * notification.
 */
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using MediatR;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Extensions;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using ValidationStateBuilder = NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Notifications;

public sealed class DevicesConfirmedHandler :
    INotificationHandler<DevicesAcceptedIntegrationEvent>
{
    private readonly IImportRepository _importRepository;

    public DevicesConfirmedHandler(IImportRepository importRepository) =>
        _importRepository = importRepository.ThrowIfNull();

    /// <summary>
    /// ThrowIfNull runs before the repository is queried; CheckIf with IsNotNull skips the whole
    /// update when no import is stored.
    /// </summary>
    public async Task Handle(DevicesAcceptedIntegrationEvent notification, CancellationToken cancellationToken) =>
        await notification.ThrowIfNull()
            .Pipe(_ => _importRepository.GetAsync(cancellationToken))
            .CheckIf(ValidationStateBuilder.IsNotNull,
                import =>
                    import.HandleDevicesChanged(
                            new SecondaryDevicesCandidate
                            {
                                Ids = notification.Devices?.Select(d => d.Id.SerialNumber).ToReadOnlyCollection()
                            })
                        .Check(_ => _importRepository.AddOrUpdateAsync(import, cancellationToken)))
            .ConfigureAwait(false);
}
