using System;
using PRIRONOR.Certificates.Shared;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Base for workflows, raising RunCompleted with a WorkflowResult.
    /// </summary>
    public interface IWorkflowBase
    {
        event EventHandler<GenericEventArgs<WorkflowResult>> RunCompleted;
    }
}
