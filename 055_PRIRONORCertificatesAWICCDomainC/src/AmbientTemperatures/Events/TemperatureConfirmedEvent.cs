using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Events
{
    /// <summary>
    /// Raised when an ambient temperature is captured, that is when the thermometer was used.
    /// </summary>
    public sealed record TemperatureConfirmedEvent : DomainEvent;
}
