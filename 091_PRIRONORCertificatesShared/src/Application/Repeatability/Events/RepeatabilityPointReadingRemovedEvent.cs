/*
 * Application event record that carries the identifier of a test reading that was removed.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

/// <summary>
/// Reading was removed
/// </summary>
public record RepeatabilityPointReadingRemovedEvent : IApplicationEvent
{
    /// <summary>
    /// Init-only, so the identifier is fixed once the event is built.
    /// </summary>
    public TestReadingId ReadingId { get; init; }
}
