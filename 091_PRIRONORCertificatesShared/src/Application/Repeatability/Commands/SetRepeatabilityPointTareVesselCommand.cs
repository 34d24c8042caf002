using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

/// <summary>
///     <para>Command to set the test tare vessel for a repeatability test.</para>
/// </summary>
public class SetRepeatabilityPointTareVesselCommand : IRequest
{
    /// <summary>
    /// Both the vessel description and the vessel id are strings and may be null.
    /// </summary>
    public string Description { get; init; }

    public string Id { get; init; }

    public TestId TestId { get; init; }
}
