using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

/// <summary>
///     <para>Command to set the test smallest net weight for a repeatability test.</para>
/// </summary>
public class SetRepeatabilityPointSmallestNetWeightCommand : IRequest
{
    /// <summary>
    /// Named Id here, while the tare commands use TestId for the same value.
    /// </summary>
    public TestId Id { get; init; }

    /// <summary>
    /// Nullable, so the request can carry no value at all and not only zero.
    /// </summary>
    public decimal? SmallestNetWeight { get; init; }
}
