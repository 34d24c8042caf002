using System.Threading;
using System.Threading.Tasks;

using JetBrains.Annotations;

using NorreRo.Engine.Utilities;

using System;


namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Values start at 1 &lt;&lt; 1, so bit 0 is unused and None stays 0; new values need a bit not
    /// yet taken.
    /// </summary>
    [Flags]
    public enum ScreenOps
    {
        None = 0,

        MoveBack = 1 << 1,
        Cancel = 1 << 2,
        Suspend = 1 << 3,
        Finish = 1 << 4,
        Abandon = 1 << 5,

        /// <summary>
        /// Must be extended by hand when a new operation is added, or All will not include it.
        /// </summary>
        All = MoveBack | Cancel | Suspend | Finish | Abandon,

        /// <summary>
        /// Names of another version: a step moves on through its transitions whatever its flags
        /// (Process, Next), and Back is MoveBack.
        /// </summary>
        Process = None,
        Next = None,
        Back = MoveBack,

        /// <summary>
        /// Names of another version for a step's sets: a step that is only looked at moves back and
        /// cancels (the default); a step where data is entered may also be suspended and resumed;
        /// the last step may finish.
        /// </summary>
        View = MoveBack | Cancel,
        Edit = View | Suspend,
        ViewAndFinish = View | Finish,
    }

    public enum WorkflowRunMode
    {
        Regular,
        Resume
    }

    public enum WorkflowResult
    {
        Finished,
        Cancelled,
        Suspended,

        /// <summary>
        /// The name another version gives Finished.
        /// </summary>
        Completed = Finished,
    }

    /// <summary>
    /// Contravariant in TState, so a workflow for a base state type can stand in for one over a
    /// derived state.
    /// </summary>
    public interface IWorkflow<in TState> : IWorkflowBase
        where TState : CertificateWorkflowState
    {
        Task<WorkflowResult> Run(TState state, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the same arguments as Run; a run may end Suspended and later be continued through
        /// this method.
        /// </summary>
        Task<WorkflowResult> Resume(TState state, CancellationToken cancellationToken);

        Task<WorkflowResult> RunDialog(TState state, CancellationToken cancellationToken);
    }
}
