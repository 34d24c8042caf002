/*
 * Builds and runs a wizard that shows up to three dynamic test screens: reproducibility,
 * repeatability and eccentricity. A configuration query picks which of them appear for the current
 * test. BuildWorkflow makes one step for each enabled test in that fixed order, swaps the last
 * step for a finishing variant and chains the steps with default transitions. The Abandon and
 * Restart commands are enabled and carried out only through interfaces on the current view model.
 * Cancelling sends a certificate cancel command through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Navigation.Commands;
using NorreRo.AWICC.Screens.DynamicEccentricity;
using NorreRo.AWICC.Screens.DynamicReproducibility;
using NorreRo.AWICC.Screens.DynamicRepeatability;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Exceptions;
using NorreRo.Engine.Workflow.Impl;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetDynamicWorkflowConfiguration;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.CancelCertificate;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Workflow.ProgressScreenWorkflows
{
    public class DynamicTestWorkflow : WorkflowBase<ProgressScreenSubWorkflowState>, IAbandonableWorkflow
    {
        private readonly ITranslationFactory _translationFactory;
        private readonly IMediator _mediator;
        private readonly TechnicianRecord _technicianInfo;
        private readonly MiracalVersion _versionInfo;

        /// <summary>
        /// Passes an empty step list to the base because the steps depend on configuration that
        /// BuildWorkflow fetches later. Only the four dependencies kept here are null-checked; the
        /// rest go to the base as given.
        /// </summary>
        public DynamicTestWorkflow(
            IDisposable workflowScope,
            IWizardModelInteractionBroker interactionBroker,
            IWizardViewModelFactory wizardViewModelFactory,
            INavigationAutomation navigationAutomation,
            IDialogContextFactory dialogContextFactory,
            IWizardNavigationHub wizardNavigator,
            ITranslationFactory translationFactory,
            IScreenMonitorService<CertificateTestIdDto> screenMonitorService,
            IMediator mediator,
            MiracalVersion versionInfo,
            TechnicianRecord technicianInfo)
            : base(
                workflowScope,
                Enumerable.Empty<IWorkflowStepDefinition>(),
                interactionBroker,
                wizardViewModelFactory,
                navigationAutomation,
                dialogContextFactory,
                wizardNavigator,
                screenMonitorService
            )
        {
            _translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            _versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
        }

        protected override async Task Initialize(CancellationToken cancellationToken)
        {
            // The footer shows the technician and version records and is set before the base
            // initialization continues.
            WizardInteractionBroker.SetFooterContent(new AwiccMainFooterContentModel(_technicianInfo, _versionInfo));

            await base.Initialize(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Method responsible for building the workflow and create the workflow steps.
        /// </summary>
        protected override async Task<IWorkflowStep<ProgressScreenSubWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            // The configuration is looked up by conveyor, lane and article from TestId; the stage
            // is not part of the query.
            var config = await _mediator.Send(new GetDynamicTestWorkflowConfigurationQuery(WorkflowState.TestId.ConveyorNumber, WorkflowState.TestId.LaneNumber, WorkflowState.TestId.ArticleId), cancellationToken).ConfigureAwait(false);

            var steps = new List<SimpleWorkflowStep<ProgressScreenSubWorkflowState>>();

            // Each step starts with the cancellable-test footer and without recursive footer
            // checks; only the last step's footer is changed further down.
            if (config.ShowDynamicReproducibility)
            {
                steps.Add(Step(
                    "DYNAMIC-REPRODUCIBILITY",
                    ChangeableString.Create(_translationFactory.CreateTranslation<DynamicReproducibilityTranslations>(), x => x.Title),
                    ScreenOps.BackNext,
                    "CANCELLABLE-TEST-NAVIGATION",
                    checkRecursiveFooterInteractions: false));
            }

            if (config.ShowDynamicRepeatability)
            {
                // Cancel is offered only when a reproducibility step comes before this one; as the
                // opening step it shows just Back and Next.
                var screenOps = steps.Count > 0 ? ScreenOps.BackCancelNext : ScreenOps.BackNext;
                steps.Add(Step(
                    "DYNAMIC-REPEATABILITY",
                    ChangeableString.Create(_translationFactory.CreateTranslation<DynamicRepeatabilityTranslations>(), x => x.Title),
                    screenOps,
                    "CANCELLABLE-TEST-NAVIGATION",
                    checkRecursiveFooterInteractions: false));
            }


            if (config.ShowDynamicEccentricity)
            {
                // When eccentricity is enabled it is always last, so these ops are always replaced
                // by CreateLastStep below.
                steps.Add(Step(
                    "DYNAMIC-ECCENTRICITY",
                    ChangeableString.Create(_translationFactory.CreateTranslation<DynamicEccentricityTranslations>(), x => x.Title),
                    ScreenOps.BackCancelNext,
                    "CANCELLABLE-TEST-NAVIGATION",
                    checkRecursiveFooterInteractions: false));
            }

            // At least one test must be enabled: with an empty list First() throws
            // InvalidOperationException. The first step cannot move back, so the wizard cannot go
            // back past its start.
            var firstDynamicTestStep = steps.First();
            firstDynamicTestStep.CanMoveBack = false;

            //pasa esto para poder seleccionar que botones se mostraran el ultimo paso
            var screenOpsLastStep = steps.Count > 1
                                        ? ScreenOps.BackCancelFinish
                                        : ScreenOps.CancelFinish;

            var lastDynamicTestStep = steps.Last();
            // Example: with reproducibility and eccentricity enabled the list becomes
            // [reproducibility with BackNext, eccentricity clone with BackCancelFinish]. With only
            // repeatability enabled it becomes a single clone with CancelFinish.
            var newLastDynamicTestStep = CreateLastStep(lastDynamicTestStep, screenOpsLastStep);

            // The swap happens before transitions are wired, so the step before the last one
            // points at the clone and not at the discarded original.
            steps.Remove(steps.Last());
            steps.Add(newLastDynamicTestStep);

            //// create transtion from step 1 go to step 2 and so on 
            for (int i = 0; i < steps.Count - 1; i++)
            {
                // The last step gets no transition. With a single step the loop body never runs.
                steps[i].SetTransitions(WhenDefault().GoTo(steps[i + 1]));
            }

            return steps.First();
        }

        /// <summary>
        /// Method for create the last step clone with the change in the footer
        /// </summary>
        private SimpleWorkflowStep<ProgressScreenSubWorkflowState> CreateLastStep(SimpleWorkflowStep<ProgressScreenSubWorkflowState> step, ScreenOps screenOps)
        {
            // The clone keeps the original's name and title but uses the finishing footer and the
            // given ops; of the other settings, only CanSuspend is copied below.
            var clonLastStep = Step(
                                        step.StepName,
                                        step.Title,
                                        screenOps,
                                        "FINISH-CANCELLABLE-TEST-NAVIGATION",
                                        checkRecursiveFooterInteractions: false);

            clonLastStep.CanSuspend = step.CanSuspend;

            return clonLastStep;
        }

        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            switch (args.Command)
            {
                case WorkflowCommand.Abandon:
                    // Abandon is enabled only when the current view model supports abandoning and
                    // says it may be abandoned; Abandoning relies on this for its cast.
                    return CurrentViewModel is IAbandonableWizardViewModel abandonableViewModel && abandonableViewModel.CanBeAbandoned;

                case WorkflowCommand.Restart:
                    // Restart needs the view model's defined-restart interface, which differs from
                    // the generic one that Restarting later dispatches to.
                    return CurrentViewModel is IRestartableDefinedWizardViewModel definedRestartableViewModel && definedRestartableViewModel.CanBeRestarted;
            }

            // Any command other than Abandon or Restart is decided by the base.
            return await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(true);
        }

        protected override async Task WorkflowCommandExecuted(WorkflowCommandExecutedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            switch (args.ExecutedCommand)
            {
                case WorkflowCommand.Abandon:
                    await Abandoning(CancellationTokenSource.Token).ConfigureAwait(true);

                    break;

                case WorkflowCommand.Restart:
                    // Restart arguments must carry a typed context: RestartOptions or a nullable
                    // ValueChangeReason. Any other argument type throws WorkflowRestartException.
                    switch (args)
                    {
                        case WorkflowCommandExecutedEventArgs<RestartOptions> restartOptions:
                            await Restarting(restartOptions.Context, CancellationTokenSource.Token).ConfigureAwait(true);

                            break;

                        case WorkflowCommandExecutedEventArgs<ValueChangeReason?> restartReasonChange:
                            await Restarting(restartReasonChange.Context, CancellationTokenSource.Token).ConfigureAwait(true);

                            break;

                        default:

                            throw new WorkflowRestartException("A restart reason should be defined");
                    }

                    break;

                default:

                    // Commands other than Abandon and Restart get the base handling.
                    await base.WorkflowCommandExecuted(args).ConfigureAwait(true);

                    break;
            }
        }

        /// <summary>
        /// Method that sends the cancel certificate command.
        /// </summary>
        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            // The command is sent without any data from this workflow's state.
            await _mediator.Send(new CancelCertificateCommand(), cancellationToken).ConfigureAwait(true);
        }


        public async Task Abandoning(CancellationToken cancellationToken)
        {
            // The current step's after-step action runs first, even if the view model then
            // declines to be abandoned.
            if (CurrentStep.AfterStepAction is { })
            {
                await CurrentStep.AfterStepAction(WorkflowState, cancellationToken).ConfigureAwait(true);
            }

            // The cast assumes the Abandon command passed EvaluateCanExecuteWorkflowCommand.
            // Finishing, marking the result Abandoned and closing the wizard happen only if the
            // view model's Abandon returns true.
            if (await ((CurrentViewModel as IAbandonableWizardViewModel)!).Abandon(cancellationToken).ConfigureAwait(true))
            {
                await Abandon(cancellationToken).ConfigureAwait(true);

                Result = WorkflowResult.Abandoned;

                WizardInteractionBroker.Close();
            }
        }

        public virtual async Task Abandon(CancellationToken cancellationToken)
        {
            // Ending an abandoned workflow goes through OnFinish.
            await OnFinish(cancellationToken).ConfigureAwait(true);
        }

        public async Task Restarting<T>(T context, CancellationToken cancellationToken)
        {
            // T must match the view model's generic interface exactly. For example, a view model
            // that is restartable for RestartOptions ignores a ValueChangeReason? context without
            // any error.
            if (CurrentViewModel is IRestartableWizardViewModel<T> specificContextWizardViewModel)
            {
                await specificContextWizardViewModel.Restart(context, cancellationToken).ConfigureAwait(true);
            }
        }

        public virtual Task Restart(CancellationToken cancellationToken)
        {
            // Does nothing here; restarts reach the view model through Restarting instead.
            return Task.CompletedTask;
        }
    }
}
