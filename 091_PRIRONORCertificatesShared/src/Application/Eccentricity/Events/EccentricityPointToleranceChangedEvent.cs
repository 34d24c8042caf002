/*
 * Reports a new tolerance for one eccentricity test point as a Numeric value, paired with the
 * point id in an init-only record.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityPointToleranceChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }

    public Numeric Tolerance { get; init; }
}
