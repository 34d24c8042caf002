/*
 * A restartable workflow with two cancellable calls: Restarting, which takes a TContext, and
 * Restart, which does not.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Workflow
{
    public interface IRestartableWorkflow<TContext> : IWorkflowBase
    {
        Task Restarting(TContext context, CancellationToken cancellationToken);

        Task Restart(CancellationToken cancellationToken);
    }
}
