/*
 * Exposes the test load attached to one point of an imported test setup.
 */
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;

namespace PRIRONOR.Certificates.EP.Domain.Setup
{
    public interface IImportedTestSetupPointInfo
    {
        ITestLoad TestLoad { get; }
    }
}
