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

        /// <summary>
        /// Names of another version for the same sets, spelt out: Back is MoveBack, and Next moves
        /// on through the step's transitions.
        /// </summary>
        BackNext = MoveBack,
        BackCancelNext = MoveBack | Cancel,
        BackCancelFinish = MoveBack | Cancel | Finish,
        CancelFinish = Cancel | Finish,

        /// <summary>
        /// Names of another version for a test step the operator may cancel (and, as the last test
        /// of a run, finish); whether a test may be abandoned or restarted is its workflow's and
        /// view model's call, so Restart enables nothing on the step.
        /// </summary>
        CancellableNavigation = Cancel,
        CancellableRepeatability = Cancel,
        FinishCancellableRepeatability = Cancel | Finish,
        CreateEccentricityCanceled = Cancel,
        AwiccStaticTest = Cancel,
        Restart = None,

        /// <summary>
        /// Names of another version that enable no command: a step that moves on only (Forward), one
        /// that cannot be cancelled, a stage switch or validation step that is passed through, and
        /// what a screen shows (info bar, header, the item being tested, screen monitoring, which
        /// the workflow logs for every step).
        /// </summary>
        Forward = None,
        NotCancelable = None,
        Dispose = None,
        CaptureState = None,
        ShowInfoBar = None,
        MonitorScreen = None,
        ShowBeingTested = None,
        HideHeader = None,
    }

    public enum WorkflowRunMode
    {
        Regular,
        Resume,

        /// <summary>
        /// The name another version gives Regular.
        /// </summary>
        Normal = Regular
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

        /// <summary>
        /// The operator abandoned the run (a test whose view model accepted the abandon).
        /// </summary>
        Abandoned,

        /// <summary>
        /// Names another version gives Cancelled and Abandoned.
        /// </summary>
        Canceled = Cancelled,
        Abandon = Abandoned,
        Aborted = Abandoned,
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
