using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events;

/// <summary>
/// Represent a change about linearity point result.
/// </summary>
public record LinearityPointResultChangedEvent : IApplicationEvent
{
    /// <summary>Point identifier.</summary>
    public TestPointId PointId { get; init; }

    /// <summary>Result of a linearity point.</summary>
    public TestResult Result { get; init; }
}
