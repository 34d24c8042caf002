/*
 * Counterpart of the locked event, signalling that one point's test setup was unlocked; it carries
 * only the point id through its positional constructor.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityPointTestSetupUnlockedEvent(TestPointId PointId) : IApplicationEvent;
