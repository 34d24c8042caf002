/*
 * Carries one numeric reading value used in a test setup.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Setup.Impl
{
    public class TestSetupReadingInfo : ITestSetupReadingInfo
    {
        public Numeric Value { get; init; }
    }
}
