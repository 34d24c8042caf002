using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

/// <summary>
///     <para>Command to set the test tare for a repeatability test.</para>
/// </summary>
public class SetRepeatabilityPointTareCommand : IRequest
{
    /// <summary>
    /// Nullable, so the request can carry no tare value rather than a zero tare.
    /// </summary>
    public decimal? Tare { get; init; }

    public TestId TestId { get; init; }
}
