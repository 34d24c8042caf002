using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events
{
    /// <summary>
    /// Raised when the device's configured speed switches between speed units and a non-measurable unit.
    /// </summary>
    public sealed record ConfiguredSpeedUnitsChanged(bool ConfiguredSpeedNotInSpeedUnits) : DomainEvent;
}
