using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

/// <summary>
///     <para>Command to remove a repeatability reading from a test.</para>
/// </summary>
public class RemoveRepeatabilityReadingCommand : IRequest
{
    /// <summary>
    /// Only the reading id is carried, so the reading is identified without its test id.
    /// </summary>
    public TestReadingId ReadingId { get; init; }
}
