namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Events
{
    /// <summary>
    /// Событие об изменении выделения списке устройств
    /// </summary>
    public record DeviceSelectionChangedEvent
        : DDD.Core.Application.Base.IApplicationEvent, MediatR.INotification;
}
