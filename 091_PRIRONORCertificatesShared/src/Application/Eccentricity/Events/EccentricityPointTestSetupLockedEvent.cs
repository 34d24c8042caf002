/*
 * Signals that the test setup of one point was locked; the positional record generates its PointId
 * property, constructor and deconstruction from the single parameter.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityPointTestSetupLockedEvent(TestPointId PointId) : IApplicationEvent;
