/*
 * Application event record naming the test point whose test setup has been unlocked, built
 * positionally.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityPointTestSetupUnlockedEvent(
    TestPointId PointId
    ) : IApplicationEvent;
