/*
 * Builds a chain of static repeatability test steps for one lane. It queries how many conveyors
 * each lane has, queries the ranges of each conveyor, and creates one step per range, linking each
 * step to the next by a default transition. The header model created in Initialize is shared by
 * all steps, and each step's setup writes its conveyor number into that header. The first step
 * built is returned as the start and the last one may finish the workflow; with no ranges at all,
 * the start is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.AWICC.Master.ViewModel.Tests;
using NorreRo.AWICC.Screens.StaticTests.Repeatability;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Device.Queries;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Workflow.Tests {
    public class LaneStaticTestsWorkflow : WorkflowBase<LaneWorkflowState> {
        private readonly IMediator _mediator;
        private bool _disposed;
        /// <summary>
        /// This workflow creates the header in Initialize and disposes it in Dispose.
        /// </summary>
        private StaticTestsHeaderContentModel _headerContent;

        public LaneStaticTestsWorkflow(IDisposable workflowScope,
                                       IEnumerable<IWorkflowStepDefinition> stepDefinitions,
                                       IWizardModelInteractionBroker interactionBroker,
                                       IWizardViewModelFactory wizardViewModelFactory,
                                       IMediator mediator,
                                       INavigationAutomation navigationAutomation,
                                       IDialogContextFactory dialogContextFactory,
                                       IWizardNavigationHub wizardNavigator,
                                       IScreenMonitorService screenMonitorService)
            : base(workflowScope, stepDefinitions, interactionBroker, wizardViewModelFactory, navigationAutomation,
                   dialogContextFactory, wizardNavigator, screenMonitorService) {
            _mediator = mediator;
        }

        protected override Task Initialize(CancellationToken cancellationToken) {
            // The header is created before base initialization, because the step callbacks built
            // in BuildWorkflow write to it.
            _headerContent = new StaticTestsHeaderContentModel(WorkflowState.LaneNumber);
            WizardInteractionBroker.SetHeaderContent(_headerContent);
            return base.Initialize(cancellationToken);
        }

        protected override async Task<IWorkflowStep<LaneWorkflowState>> BuildWorkflow(CancellationToken cancellationToken) {
            var i = await _mediator.Send(new GetLanesAndConveyorInfoQuery(), cancellationToken)
                                   .ConfigureAwait(true);
            IWorkflowStep<LaneWorkflowState> startingStep = null;
            IWorkflowStep<LaneWorkflowState> prevStep = null;
            IWorkflowStep<LaneWorkflowState> step = null;
            
            // Conveyor numbers run from 1 to ConveyorPerLaneCount; for example, a count of 2 on
            // lane 3 yields ConveyorId(3, 1) and ConveyorId(3, 2).
            foreach (var conveyorId in Enumerable.Range(1, i.ConveyorPerLaneCount)
                                     .Select(cid => new ConveyorId(WorkflowState.LaneNumber, cid))) {
                var info = await _mediator.Send(new GetConveyorQuery {ConveyorId = conveyorId}, cancellationToken)
                                          .ConfigureAwait(true);
                // Range numbers are the one-based positions in info.Ranges, so the order returned
                // by the query fixes the numbering.
                foreach (var rangeId in info.Ranges.Select((r, index) => new RangeId(conveyorId, index + 1))) {
                    // Each foreach iteration has its own rangeId, so every step's callback sets up
                    // the header and view model for its own range and conveyor.
                    step = Step<IStaticRepeatabilityViewModel>(vm => {
                        _headerContent.Conveyor.Value = rangeId.ConveyorNo;
                        vm.Init(new StaticTestId(rangeId, WorkflowState.Stage));
                    }, ChangeableString.Create($"Static Repeatability Test for range: {rangeId.RangeNo}"), NorreRo.Engine.Workflow.ScreenOps.AwiccStaticTest);
                    // Links the previous step to this one; the first step built has no predecessor
                    // and becomes the start.
                    if (prevStep != null) {
                        prevStep.SetTransitions(WhenDefault().GoTo(step));
                    }
                    else {
                        startingStep = step;
                    }

                    prevStep = step;
                }
            }
            
            // Only the final step may finish the workflow. When no conveyor has ranges, step stays
            // null and no step is flagged.
            if(step != null)
                step.CanFinish = true;
            
            return startingStep;
        }

        protected override void Dispose(bool disposing) {
            // Cleanup runs only on explicit disposal and only once. A call with disposing false
            // does nothing, including not calling the base dispose.
            if (disposing) {
                if (!_disposed) {
                    _headerContent.Dispose();
                    base.Dispose(disposing);
                }
                _disposed = true;
            }
        }
    }
}
