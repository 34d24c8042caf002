/*
 * Exposes the ranged numeric load of one test setup point.
 */
using PRIRONOR.Certificates.Shared.Types;
namespace PRIRONOR.Certificates.EP.Domain.Setup
{
    public interface ITestSetupPointInfo
    {
        RangedNumeric Load { get; }
    }
}
