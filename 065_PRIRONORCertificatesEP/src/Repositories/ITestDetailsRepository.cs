/*
 * Declares an asynchronous, cancellable fetch of the test details model; no identifier or stage is
 * passed in.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Repositories
{
    public interface ITestDetailsRepository
    {
        Task<TestDetailsModel> GetTestsDetailsModel(CancellationToken cancellationToken);
    }
}
