/*
 * Reports a new receptor position for one eccentricity test point; init-only properties fix both
 * values once the record is created, and equality compares them by value.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityPointReceptorChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }

    public Position Receptor { get; init; }
}
