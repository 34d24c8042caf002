using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    ///  Interface for Workflow states that need/have to track
    ///  information related to a test that is being recorded.
    /// </summary>
    public interface ITestWorkflowState : ICertificateWorkflowState
    {
        /// <summary>
        ///  The ID of the test that the workflow is set to process.
        /// </summary>
        TestId TestId { get; }
    }
}
