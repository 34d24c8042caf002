namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Indicates where a step is used in the workflow definition.
    /// <remarks>Used to determine what method the model should call
    /// in the <see cref="IScreenElement"/> 
    /// </remarks>
    /// </summary>
    public enum StepPosition
    {
        /// <summary>
        /// Represents the starting step in a workflow
        /// </summary>
        Init,
        /// <summary>
        /// The name that the start step definitions give Init
        /// </summary>
        First = Init,
        /// <summary>
        /// Represents the starting step in a workflow that has been resumed
        /// </summary>
        InitResume,
        /// <summary>
        /// Represents a resume step in a workflow
        /// </summary>
        Resume,
        /// <summary>
        /// Represents a finish step in a workflow
        /// </summary>
        Finish,
    }
}
