/*
 * Announces that the platform shape of one eccentricity test point changed, carrying the point's
 * id and the new shape as init-only record data compared by value.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityPointPlatformShapeChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }

    public PlatformShape Shape { get; init; }
}
