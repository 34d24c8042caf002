using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events;

/// <summary>
/// Represents a reference or measured weight change of loads used during the test. Both values are optional and they should only be submitted if they changed through corrections.
/// </summary>
public record LinearityPointLoadChangedEvent() : PointLoadChangedEvent
{
}
