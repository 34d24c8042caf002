/*
 * Certificate workflow state carrying a test ID of a chosen type.
 */
namespace NorreRo.Engine.Workflow
{
    public interface ITestWorkflowState<TTestId> : ICertificateWorkflowState
    {
        TTestId TestId { get; }
    }
}
