using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Entities;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Events
{
    /// <summary>
    /// Событие - список устройств принят
    /// </summary>
    /// <param name="Devices">Список устройств</param>
    public record DevicesAcceptedIntegrationEvent(IReadOnlyCollection<CompletedDevice> Devices) 
        : IApplicationEvent, INotification;
}
