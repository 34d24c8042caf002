using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Events
{
    /// <summary>
    /// Represents a domain event triggered when indications are added to or removed from a dynamic reproducibility test,
    /// causing the number of weighings to change.
    /// </summary>
    /// <param name="TestId">Gets the certificate test identifier.</param>
    /// <param name="Indications">Gets the collection of indication events that were added or removed.</param>
    public sealed record NumberOfWeighingsChanged(CertificateTestId TestId, IEnumerable<IndicationEvent> Indications) : DomainEvent
    { }
}
