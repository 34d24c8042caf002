/*
 * Event record extending the point-readings event with reading-removal DTOs, unlike its two
 * sibling events.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityTestReadingRemovedEvent : EccentricityPointReadingsChangedEvent
{
    public IReadOnlyCollection<Dto.EccentricityTestReadingRemovedDto> Readings { get; init; }
}
