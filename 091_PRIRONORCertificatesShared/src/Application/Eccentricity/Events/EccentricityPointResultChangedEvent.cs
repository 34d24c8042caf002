/*
 * Reports a changed test result for one eccentricity test point, pairing the point id with the new
 * result in a value-equal, init-only record.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityPointResultChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }

    public TestResult Result { get; init; }
}
