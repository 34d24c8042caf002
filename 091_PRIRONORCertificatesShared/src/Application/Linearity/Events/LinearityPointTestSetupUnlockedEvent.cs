/*
 * Counterpart of the lock event: names the point whose test setup was unlocked.
 */
namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events
{
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Types;

    public record LinearityPointTestSetupUnlockedEvent(TestPointId PointId) :
        IApplicationEvent;
}
