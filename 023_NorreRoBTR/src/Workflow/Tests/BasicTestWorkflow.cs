/*
 * Runs the basic device test as a wizard over a DeviceTestWorkflowState. The wizard has a
 * weight-set choice screen followed by a report screen. Initialize puts the technician and version
 * footer in place before the base setup runs. BuildWorkflow then links the steps. Cancel can run
 * only on an abandonable screen. It is sent through Abandoning, which runs the current step's
 * after action, abandons the view model, finishes the workflow and closes the wizard, in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.BTR.Master.ViewModel;
using NorreRo.BTR.Screens.Basic;
using NorreRo.CommonUi.Screens.SelectWeightSets;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.BTR.Workflow.Tests
{
    /// <summary>
    /// Two-screen wizard for the basic device test: choose a weight set, then the basic test
    /// report; Next follows the step transitions.
    /// </summary>
    internal class BasicTestWorkflow : WorkflowBase<DeviceTestWorkflowState>
    {
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IDeviceIdProvider _deviceIdProvider;
        private readonly IRequestCourier _courier;
        private readonly ITranslationFactory _translationFactory;
        private readonly MiracalVersion _versionInfo;
        private readonly TechnicianRecord _technicianInfo;

        public BasicTestWorkflow(
            IDisposable workflowScope,
            IEnumerable<IWorkflowStepDefinition> stepDefinitions,
            IWorkflowStateHook workflowStateHook,
            IDeviceIdProvider deviceIdProvider,
            IWizardModelInteractionBroker interactionBroker,
            INavigationAutomation navigationAutomation,
            IWizardNavigationHub wizardNavigator,
            IWizardViewModelFactory wizardViewModelFactory,
            IDialogContextFactory dialogContextFactory,
            IRequestCourier courier,
            ITranslationFactory translationFactory,
            IScreenMonitorService<TestId> screenMonitorService,
            TechnicianRecord technicianInfo,
            MiracalVersion versionInfo)
        : base(workflowScope, stepDefinitions, interactionBroker, wizardViewModelFactory, navigationAutomation, dialogContextFactory, wizardNavigator, screenMonitorService)
        {
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _deviceIdProvider = deviceIdProvider ?? throw new ArgumentNullException(nameof(deviceIdProvider));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            this._translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
            this._versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
            this._technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
        }

        protected override async Task Initialize(CancellationToken cancellationToken)
        {
            // The footer is set before base.Initialize so it is already in place when the base
            // setup runs.
            WizardInteractionBroker.SetFooterContent(
                new BtrMainFooterContentModel(this._technicianInfo, this._versionInfo));

            await base.Initialize(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The first step allows only Cancel, and its default transition moves to the report step.
        /// The report step is given no transitions, so it ends the flow. The method returns the
        /// first step as the entry point.
        /// </summary>
        protected override Task<IWorkflowStep<DeviceTestWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            var chooseWeightSetScreenStep = Step(
                StepIdentifier.ChooseWeightSet.Name,
                ChangeableString.Create(_translationFactory.CreateTranslation<SelectWeightSetTranslations>(), x => x.Title),
                ScreenOps.Cancel,
                StepIdentifier.CancellableTestNavigation.Name,
                StepIdentifier.DeviceInfoHeader.Name,
                false);

            var basicTestReportScreenStep = Step(
                StepIdentifier.BasicTestReport.Name,
                ChangeableString.Create(_translationFactory.CreateTranslation<BasicTranslations>(), x => x.Header),
                ScreenOps.MoveBack | ScreenOps.Cancel | ScreenOps.Finish,
                StepIdentifier.CancellableTestNavigation.Name,
                StepIdentifier.DeviceInfoHeader.Name,
                false);


            // WhenDefault means any outcome of the weight-set step goes to the report step.
            chooseWeightSetScreenStep.SetTransitions(
                WhenDefault().GoTo(basicTestReportScreenStep));

            return Task.FromResult((IWorkflowStep<DeviceTestWorkflowState>)chooseWeightSetScreenStep);
        }
        /// <summary>
        /// Cancel is allowed only when the current view model is
        /// abandonable and reports it can be abandoned; a null or non-abandonable view model
        /// disables Cancel.
        /// </summary>
        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            switch (args.Command)
            {
                case WorkflowCommand.Cancel:
                    return (this.CurrentViewModel as IAbandonableWizardViewModel)?.CanBeAbandoned == true;
                default:
                    return await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(false);
            }
        }

        protected override async Task WorkflowCommandExecuted(WorkflowCommandExecutedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }
            // Only Cancel is handled here. Every other command goes to the base implementation.
            if (args.ExecutedCommand == WorkflowCommand.Cancel)
            {
                // This uses the workflow's own cancellation token, not anything from args.
                await this.Abandoning(this.CancellationTokenSource.Token).ConfigureAwait(false);
            }
            else
            {
                await base.WorkflowCommandExecuted(args).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Publishes a CertificateCanceledEvent through the request courier when the base workflow
        /// cancels.
        /// </summary>
        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            // publish event
            await this._courier.Publish(new CertificateCanceledEvent(), cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Runs in a fixed order: the step's after action sees the state first, then the view model
        /// abandons, then the workflow finishes, and only then does the wizard close. Cancel
        /// reaches this only when EvaluateCanExecuteWorkflowCommand has found an abandonable view
        /// model.
        /// </summary>
        public async Task Abandoning(CancellationToken cancellationToken)
        {
            // The after-step action is optional, so it runs only when the current step defines
            // one.
            if (CurrentStep.AfterStepAction != null)
            {
                await CurrentStep.AfterStepAction(WorkflowState, cancellationToken).ConfigureAwait(false);
            }

            await (CurrentViewModel as IAbandonableWizardViewModel).Abandon(cancellationToken).ConfigureAwait(false);
            await Abandon(cancellationToken).ConfigureAwait(false);
            // An abandoned test is reported as Finished, so the caller of RunWorkflow gets
            // Finished and not a cancel result.
            Result = WorkflowResult.Finished;
            WizardInteractionBroker.Close();
        }

        /// <summary>
        /// By default this finishes the workflow through OnFinish. It is virtual, so a subclass can
        /// change what abandoning does.
        /// </summary>
        public virtual async Task Abandon(CancellationToken cancellationToken)
        {
            await OnFinish(cancellationToken).ConfigureAwait(false);
        }
    }
}
