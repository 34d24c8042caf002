/*
 * Read-only method selection queries: the test plan matrix, one conveyor configuration, the test
 * methods, the tolerances to apply and an overall read model. Each is returned directly, with no
 * Result wrapper.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts
{
    public interface IMethodSelectionReadModelRepository
    {
        Task<TestPlanMatrixReadModel> GetTestPlanMatrixReadModelAsync(CancellationToken cancellationToken);
        /// <summary>
        /// The argument order is conveyor first, then lane, which is the reverse of the other
        /// lane/conveyor lookups.
        /// </summary>
        Task<TestPlanConveyorConfigurationReadModel> GetTestPlanMatrixConveyorConfigurationAsync(int conveyorNumber, int laneNumber , CancellationToken cancellationToken);
        Task<TestMethodsReadModel> GetTestMethodsReadModelAsync(CancellationToken cancellationToken);
        Task<TolerancesToApplyReadModel> GetTolerancesToApplyAsync(CancellationToken cancellationToken);
        Task<MethodSelectionReadModel> GetReadModelAsync(CancellationToken cancellationToken = default);
    }
}
