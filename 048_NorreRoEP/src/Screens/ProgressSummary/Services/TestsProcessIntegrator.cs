/*
 * Opens each test's screen by starting a named workflow in the workflow runtime. Every method
 * reads the current EpWorkflowState through the state hook, wraps that state's certificate id and
 * the given test id in a TestWorkflowState, and returns the runtime's task for the workflow named
 * by a string key. The state is read on every call, so each launch uses whichever certificate is
 * active at that moment.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using NorreRo.EP.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Screens.ProgressSummary.Services
{
    public class TestsProcessIntegrator : ITestsProcessIntegrator
    {
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly IWorkflowStateHook _workflowStateHook;

        public TestsProcessIntegrator(
            IWorkflowRuntime workflowRuntime,
            IWorkflowStateHook workflowStateHook)
        {
            _workflowRuntime = workflowRuntime ?? throw new ArgumentNullException(nameof(workflowRuntime));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        /// <summary>
        /// The default token is an empty CancellationToken, the same as CancellationToken.None, so
        /// a launch with no token can't be cancelled from here.
        /// </summary>
        public Task ShowEccentricityTest(TestId testNumber,
            CancellationToken cancellationToken = new CancellationToken())
        {
            var workflowState = _workflowStateHook.GetState<EpWorkflowState>();
            // The workflow is chosen only by this string key, and it must match a workflow the
            // runtime knows.
            return _workflowRuntime.RunWorkflow(new TestWorkflowState<TestId>(workflowState.CertificateId, testNumber), "ECCENTRICITY-TEST",
                cancellationToken);
        }

        public Task ShowLinearityTest(TestId testNumber,
            CancellationToken cancellationToken = new CancellationToken())
        {
            var workflowState = _workflowStateHook.GetState<EpWorkflowState>();
            return _workflowRuntime.RunWorkflow(new TestWorkflowState<TestId>(workflowState.CertificateId, testNumber), "LINEARITY-TEST",
                cancellationToken);
        }

        public Task ShowRepeatabilityTest(TestId testNumber,
            CancellationToken cancellationToken = new CancellationToken())
        {
            var workflowState = _workflowStateHook.GetState<EpWorkflowState>();
            // Note that this key is plural, unlike the eccentricity and linearity keys.
            return _workflowRuntime.RunWorkflow(new TestWorkflowState<TestId>(workflowState.CertificateId, testNumber), "REPEATABILITY-TESTS",
                cancellationToken);
        }

        /// <summary>
        /// This runs the same "LINEARITY-TEST" workflow as ShowLinearityTest. Only the test id
        /// passed in tells the two launches apart.
        /// </summary>
        public Task ShowSensitivityTest(TestId testNumber,
            CancellationToken cancellationToken = new CancellationToken())
        {
            var workflowState = _workflowStateHook.GetState<EpWorkflowState>();
            return _workflowRuntime.RunWorkflow(new TestWorkflowState<TestId>(workflowState.CertificateId, testNumber), "LINEARITY-TEST",
                cancellationToken);
        }
    }
}
