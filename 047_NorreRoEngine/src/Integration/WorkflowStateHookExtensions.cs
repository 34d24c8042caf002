using NorreRo.Engine.Workflow;

namespace NorreRo.Engine.Integration
{
    public static class WorkflowStateHookExtensions
    {
        /// <summary>The state of the running certificate workflow; throws when none is set.</summary>
        public static ICertificateWorkflowState GetState(this IWorkflowStateHook hook)
        {
            return hook.GetState<ICertificateWorkflowState>();
        }
    }
}
