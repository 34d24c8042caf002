using System.Threading;
using System.Threading.Tasks;

using NorreRo.Engine.Integration;

namespace NorreRo.Engine.Navigation
{
    public static class WizardNavigationHubExtensions
    {
        /// <summary>
        /// Leads the workflow on from the screen that closes a stage (its conditions) to the next
        /// stage: the Next command, with the context handed on to the workflow when one is given.
        /// </summary>
        public static Task ToNextStage(this IWizardNavigationHub hub, object context, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return context == null
                ? hub.MoveNext()
                : hub.ExecuteNavigationCommand(WorkflowCommand.Next, context);
        }
    }
}
