/*
 * Runs, resumes, or runs as a dialog a named workflow over a CertificateWorkflowState subtype.
 * Each call takes a cancellation token and returns a WorkflowResult task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Workflow
{
    public interface IWorkflowRuntime
    {
        Task<WorkflowResult> RunWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState;

        Task<WorkflowResult> ResumeWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState;

        Task<WorkflowResult> RunDialog<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState;
    }
}
