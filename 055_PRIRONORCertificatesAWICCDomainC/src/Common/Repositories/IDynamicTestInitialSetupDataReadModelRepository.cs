/*
 * Loads the initial setup data for a dynamic test, looked up by stage, article id, conveyor, lane
 * and test name, with the stage passed as a plain string.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories
{
    public interface IDynamicTestInitialSetupDataReadModelRepository
    {
        Task<DynamicTestInitialSetupDataReadModel> GetInitialSetupData(string stage, 
            string articleId, int conveyorNumber, int laneNumber, string testName, CancellationToken cancellationToken);
    }
}
