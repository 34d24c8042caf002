/*
 * A workflow with two cancellable abandon calls, Abandoning and Abandon.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Workflow
{
    public interface IAbandonableWorkflow : IWorkflowBase
    {
        Task Abandoning(CancellationToken cancellationToken);

        Task Abandon(CancellationToken cancellationToken);
    }
}
