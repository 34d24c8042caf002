/*
 * Exposes the numeric value of one test setup reading.
 */
using PRIRONOR.Certificates.Shared.Types;
namespace PRIRONOR.Certificates.EP.Domain.Setup
{
    public interface ITestSetupReadingInfo
    {
        Numeric Value { get; }
    }
}
