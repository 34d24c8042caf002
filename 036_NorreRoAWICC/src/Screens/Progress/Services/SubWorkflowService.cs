/*
 * Starts progress-screen sub-workflows: each public method rejects a null parameter, reads the
 * current AwiccWorkflowState from the state hook, and combines its CertificateId with the
 * parameter's stage, article, lane and conveyor into a new sub-workflow state. It then passes that
 * state to the runtime under a fixed workflow name. The three methods differ only in that name,
 * and each returns the runtime's task directly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.AWICC.Workflow;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;

namespace NorreRo.AWICC.Screens.Progress.Services
{
    public class SubWorkflowService : ISubWorkflowService
    {
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly IWorkflowStateHook _workflowStateHook;

        /// <summary>
        /// Both dependencies are checked here, so a missing one fails at construction rather than
        /// on the first launch.
        /// </summary>
        public SubWorkflowService(IWorkflowRuntime workflowRuntime, IWorkflowStateHook workflowStateHook)
        {
            _workflowRuntime = workflowRuntime ?? throw new ArgumentNullException(nameof(workflowRuntime));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        public Task ShowArticleCalibration(ProgressSubWorkflowParameter testParam, CancellationToken cancellationToken = default)
        {
            // A null parameter throws synchronously, before any task exists.
            testParam = testParam ?? throw new ArgumentNullException(nameof(testParam));

            // The state is fetched on every call rather than cached, so each launch uses the
            // certificate id the hook returns at that moment.
            var state = _workflowStateHook.GetState<AwiccWorkflowState>();
            // The string selects which workflow the runtime runs.
            return _workflowRuntime.RunWorkflow(
                new ProgressScreenSubWorkflowState(state.CertificateId, testParam.Stage, testParam.ArticleId, testParam.LaneNumber, testParam.ConveyorNumber),
                "CALIBRATION",
                cancellationToken
            );
        }

        public Task ShowDynamicTests(ProgressSubWorkflowParameter testParam, CancellationToken cancellationToken = default)
        {
            testParam = testParam ?? throw new ArgumentNullException(nameof(testParam));

            var state = _workflowStateHook.GetState<AwiccWorkflowState>();
            return _workflowRuntime.RunWorkflow(
                new ProgressScreenSubWorkflowState(state.CertificateId, testParam.Stage, testParam.ArticleId, testParam.LaneNumber, testParam.ConveyorNumber),
                "DYNAMIC-TESTS",
                cancellationToken
            );
        }

        public Task ShowStaticTests(ProgressSubWorkflowParameter testParam, CancellationToken cancellationToken = default)
        {
            testParam = testParam ?? throw new ArgumentNullException(nameof(testParam));

            var state = _workflowStateHook.GetState<AwiccWorkflowState>();
            return _workflowRuntime.RunWorkflow(
                new ProgressScreenSubWorkflowState(state.CertificateId, testParam.Stage, testParam.ArticleId, testParam.LaneNumber, testParam.ConveyorNumber),
                "STATIC-TESTS",
                cancellationToken
            );
        }
    }
}
