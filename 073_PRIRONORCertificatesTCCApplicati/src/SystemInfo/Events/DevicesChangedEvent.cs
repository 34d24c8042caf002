/*
 * Data-free application event record; its type alone carries the notification.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Events;

public record DevicesChangedEvent : IApplicationEvent
{
    /// <summary>
    /// No members, so all instances compare equal as records.
    /// </summary>
    public DevicesChangedEvent()
    {
    }
}
