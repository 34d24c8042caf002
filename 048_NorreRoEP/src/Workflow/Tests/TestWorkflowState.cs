/*
 * Workflow state for a test: it passes the certificate id to the base state and keeps the test id,
 * which cannot change after construction.
 */
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Workflow.Tests
{
    public class TestWorkflowState : CertificateWorkflowState, ITestWorkflowState
    {
        public TestId TestId { get; }

        public TestWorkflowState(string certificateId, TestId testId) : base(certificateId)
        {
            TestId = testId;
        }
    }
}
