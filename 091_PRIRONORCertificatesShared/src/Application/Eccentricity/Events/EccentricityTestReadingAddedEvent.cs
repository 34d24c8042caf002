/*
 * Event record that adds to the base point-readings event a read-only collection of reading-change
 * DTOs.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityTestReadingAddedEvent : EccentricityPointReadingsChangedEvent
{
    public IReadOnlyCollection<Dto.EccentricityTestReadingChangedDto> Readings {get;init;}
}
