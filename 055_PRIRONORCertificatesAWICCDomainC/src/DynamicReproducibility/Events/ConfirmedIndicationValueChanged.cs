using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Events
{
    /// <summary>
    /// Raised when a confirmed reading of a dynamic reproducibility test is changed, with the reading as it is now
    /// and the reason given for the change.
    /// </summary>
    public sealed record ConfirmedIndicationValueChanged(CertificateTestId TestId, IndicationEvent Indication) : DomainEvent;
}
