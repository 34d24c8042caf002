using System;
using NorreRo.Engine.Workflow;

namespace NorreRo.CommonUi.ScreenElements.General
{
    /// <summary>
    /// The state of a test's own workflow, for modules whose tests are identified by their own id
    /// type.
    /// </summary>
    public class TestWorkflowState<TTestId> : CertificateWorkflowState, ITestWorkflowState<TTestId>
    {
        public TTestId TestId { get; protected set; }

        public TestWorkflowState(string certificateId, TTestId testId) : base(certificateId)
        {
            if (testId == null)
            {
                throw new ArgumentNullException(nameof(testId));
            }

            TestId = testId;
        }
    }
}
