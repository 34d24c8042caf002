using MediatR;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.TCC.Application.SystemInfo.Events;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Notifications;

/// <summary>
/// Handler for the DevicesChangedEvent notification.
/// </summary>
public class DeviceChangedHandler : INotificationHandler<DevicesChangedEvent>
{
  private readonly ISystemRepository _systemRepository;

  /// <summary>
  /// Creates an instance of the <see cref="DeviceChangedHandler" /> class.
  /// </summary>
  /// <param name="systemRepository">Repository of System definition aggregates.</param>
  public DeviceChangedHandler(ISystemRepository systemRepository)
  {
    // Unlike the other handlers, this one does not check for null here; the check happens only
    // when the event is handled.
    _systemRepository    = systemRepository;
  }

  /// <summary>
  /// Any change to the devices discards the stored system, so the system has to be defined again.
  /// </summary>
  public async Task Handle(DevicesChangedEvent notification,
                           CancellationToken cancellationToken)
  {
      // Removes the stored system because the devices have changed.
      await RemoveSystem(_systemRepository,
                         cancellationToken).ConfigureAwait(false);
  }

  private static Task RemoveSystem(ISystemRepository repository,
                                   CancellationToken cancellationToken)
  {
    // Throws at call time when the repository was injected as null.
    repository.ThrowIfNull();

    return repository.RemoveAsync(cancellationToken);
  }
}
