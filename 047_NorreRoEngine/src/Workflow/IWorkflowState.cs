namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// State carried by a running workflow; handed between the engine and its consumers through
    /// IWorkflowStateHook.
    /// </summary>
    public interface IWorkflowState
    {
    }
}
