/*
 * Base for events reporting that one test point's readings changed; being abstract, only derived
 * records can be created, each carrying the point id and its current readings, which stay null if
 * the initializer omits them.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public abstract record EccentricityPointReadingsChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }

    public IReadOnlyCollection<EccentricityTestReadingDto> CurrentReadings { get; init; }
}
