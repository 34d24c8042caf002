/*
 * Event record extending the point-readings event with a read-only collection of reading-change
 * DTOs.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityTestReadingChangedEvent : EccentricityPointReadingsChangedEvent
{
    public IReadOnlyCollection<Dto.EccentricityTestReadingChangedDto> Readings { get; init; }
}
