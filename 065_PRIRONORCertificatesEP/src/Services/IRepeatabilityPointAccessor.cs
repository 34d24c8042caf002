/*
 * Declares an asynchronous, cancellable lookup of one repeatability test point model by its test
 * point id.
 */
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.Shared.Types;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Services
{
    public interface IRepeatabilityPointAccessor
    {
        Task<RepeatabilityTestPointModel> GetTestPoint(TestPointId pointId, CancellationToken cancellationToken);
    }
}
