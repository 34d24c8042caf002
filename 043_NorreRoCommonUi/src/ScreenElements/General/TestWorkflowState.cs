/*
 * Holds certificate workflow state plus a required test identifier, checked for null when
 * constructed.
 */
using System;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.CommonUi.ScreenElements.General
{
    public class TestWorkflowState : CertificateWorkflowState, ITestWorkflowState
    {
        public TestId TestId { get; protected set; }

        /// <summary>
        /// Only testId is null-checked here, throwing ArgumentNullException; certificateId goes
        /// straight to the base constructor.
        /// </summary>
        public TestWorkflowState(string certificateId, TestId testId) : base(certificateId) =>
            TestId = testId ?? throw new ArgumentNullException(nameof(testId));
    }
}
