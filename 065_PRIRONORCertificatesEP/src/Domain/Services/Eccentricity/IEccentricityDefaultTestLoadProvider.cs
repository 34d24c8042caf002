/*
 * Asynchronously creates the default test load for eccentricity tests. The cancellation token is
 * optional.
 */
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity
{
    public interface IEccentricityDefaultTestLoadProvider
    {
        Task<ITestLoad> CreateDefaultLoad(CancellationToken cancellationToken = default);
    }
}
