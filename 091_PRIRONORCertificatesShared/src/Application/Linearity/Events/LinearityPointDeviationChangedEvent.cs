using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events;

/// <summary>
/// Represents a linearity point deviation change event.
/// </summary>
public record LinearityPointDeviationChangedEvent : IApplicationEvent
{
    /// <summary>Point identifier.</summary>
    public TestPointId PointId { get; init; }

    /// <summary>Deviation value in [%]. When null, then the change should be removed.</summary>
    public Numeric? Deviation { get; init; }
}
