/*
 * Published by the set-electrical-components handler after mapping, and carries the DTO that was
 * applied.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Events
{
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;

    public class ElectricalComponentsChangedEvent : INotification
    {
        public ElectricalComponentsDto ElectricalComponents { get; set; }
    }
}
