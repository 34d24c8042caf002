/*
 * Reports whether one eccentricity test point now uses tare, holding the point id and the new
 * flag, which is false when the initializer omits it.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityPointTareChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }

    public bool UseTare { get; init; }
}
