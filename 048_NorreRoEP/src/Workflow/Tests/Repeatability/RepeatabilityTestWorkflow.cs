/*
 * Runs the repeatability test as a single-screen wizard workflow that can be cancelled or
 * restarted. Initialize puts the certificate id and loaded device details in the wizard header and
 * technician and version info in the footer before the base initialization runs. BuildWorkflow
 * yields one step whose title depends on whether the test stage is as-found or as-left. Cancel and
 * Restart are enabled only when the current view model reports it can be abandoned or restarted.
 * Executing either command first forwards to that view model and then runs the workflow's own
 * Abandon or Restart, and cancellation publishes a CertificateCanceledEvent through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.EP.Master.ViewModel;
using NorreRo.EP.Screens.Repeatability;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Exceptions;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Workflow.Tests.Repeatability
{
    public class RepeatabilityTestWorkflow : WorkflowBase<TestWorkflowState<TestId>>, IAbandonableWorkflow, IRestartableWorkflow<ValueChangeReason>
    {
        private readonly ITranslationFactory _translationFactory;
        private readonly MiracalVersion _versionInfo;
        private readonly TechnicianRecord _technicianInfo;
        private readonly IMediator _mediator;
        private readonly IScreenElementFactory _screenElementFactory;

        public RepeatabilityTestWorkflow(
            IDisposable workflowScope,
            IEnumerable<IWorkflowStepDefinition> stepDefinitions,
            IWizardModelInteractionBroker interactionBroker,
            INavigationAutomation navigationAutomation,
            IWizardNavigationHub wizardNavigator,
            IWizardViewModelFactory wizardViewModelFactory,
            IDialogContextFactory dialogContextFactory,
            ITranslationFactory translationFactory,
            TechnicianRecord technicianInfo,
            MiracalVersion versionInfo,
            IMediator mediator,
            IScreenMonitorService<TestId> screenMonitorService,
            IScreenElementFactory screenElementFactory)
            : base(workflowScope, stepDefinitions, interactionBroker,
                wizardViewModelFactory, navigationAutomation, dialogContextFactory, wizardNavigator, screenMonitorService)
        {
            _translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
            _versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
        }

        protected override async Task Initialize(CancellationToken cancellationToken)
        {
            // DEVICE-DETAILS is the key of the screen element to create; its initialization is
            // awaited before the element is placed in the header.
            var deviceInfo = _screenElementFactory.CreateElement<DeviceInfoViewModel>("DEVICE-DETAILS");
            await deviceInfo.Initialize(cancellationToken).ConfigureAwait(true);

            WizardInteractionBroker.SetHeaderContent(new EpMainHeaderContentModel(WorkflowState.CertificateId, deviceInfo));
            WizardInteractionBroker.SetFooterContent(new EpMainFooterContentModel(_technicianInfo, _versionInfo));
            // Header and footer are set before base.Initialize runs. This last await uses
            // ConfigureAwait(false), unlike the others, which is harmless because nothing follows
            // it in this method.
            await base.Initialize(cancellationToken).ConfigureAwait(false);
        }

        protected override Task<IWorkflowStep<TestWorkflowState<TestId>>> BuildWorkflow(CancellationToken cancellationToken)
        {
            // One step, keyed REPEATABILITY. Its title is a ChangeableString built from the
            // repeatability translations: Header plus the AsFoundTitle in parentheses for the
            // AsFound stage, and the AsLeftTitle for any other stage. For example, "Repeatability"
            // and "As found" give "Repeatability (As found)". The step offers Cancel and Finish
            // and uses the CANCELLABLE-TEST-NAVIGATION element.
            return Task.FromResult<IWorkflowStep<TestWorkflowState<TestId>>>(Step("REPEATABILITY",
                WorkflowState.TestId.Stage == CertificateStage.AsFound
                    ? ChangeableString.Create(_translationFactory.CreateTranslation<RepeatabilityTranslations>(),
                        translation => translation.Header + " (" + translation.AsFoundTitle + ")")
                    : ChangeableString.Create(_translationFactory.CreateTranslation<RepeatabilityTranslations>(),
                        translation => translation.Header + " (" + translation.AsLeftTitle + ")"),
                ScreenOps.Cancel | ScreenOps.Finish, "CANCELLABLE-TEST-NAVIGATION", null, false));
        }


        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // Cancel needs an IAbandonableWizardViewModel whose CanBeAbandoned.Value is true, and
            // Restart needs an IRestartableDefinedWizardViewModel whose CanBeRestarted.Value is
            // true. A null or different view model disables them, and all other commands go to the
            // base class.
            return args.Command switch
            {
                WorkflowCommand.Cancel => CurrentViewModel is IAbandonableWizardViewModel { CanBeAbandoned.Value: true },
                WorkflowCommand.Restart => CurrentViewModel is IRestartableDefinedWizardViewModel { CanBeRestarted.Value: true },
                _ => await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(true)
            };
        }

        protected override async Task WorkflowCommandExecuted(WorkflowCommandExecutedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            switch (args.ExecutedCommand)
            {
                // Cancel uses the workflow's own CancellationTokenSource token, not one taken from
                // args.
                case WorkflowCommand.Cancel: await Abandoning(CancellationTokenSource.Token).ConfigureAwait(true); break;
                case WorkflowCommand.Restart:
                    // The restart reason arrives as the Context of
                    // WorkflowCommandExecutedEventArgs<ValueChangeReason?>. If args is of another
                    // type or the context is null, the restart is refused with a
                    // WorkflowRestartException.
                    var reason = ((args as WorkflowCommandExecutedEventArgs<ValueChangeReason?>))?.Context;
                    if (reason == null)
                    {
                        throw new WorkflowRestartException("A restart reason should be defined");
                    }
                    await Restarting(reason.Value, CancellationTokenSource.Token).ConfigureAwait(true);
                    break;
                default:
                    await base.WorkflowCommandExecuted(args).ConfigureAwait(true);
                    break;
            }
        }

        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            // Cancellation is announced by publishing a CertificateCanceledEvent through MediatR,
            // so any registered handlers react to it.
            await _mediator.Publish(new CertificateCanceledEvent(), cancellationToken).ConfigureAwait(true);
        }

        public async Task Abandoning(CancellationToken cancellationToken)
        {
            // The order is fixed: the current step's after-step action runs on the workflow state
            // first, if present, then the view model's Abandon, then this workflow's Abandon. Only
            // after those is Result set to Canceled and the wizard closed.
            if (CurrentStep.AfterStepAction != null)
            {
                await CurrentStep.AfterStepAction.Invoke(WorkflowState, cancellationToken).ConfigureAwait(true);
            }
            await (CurrentViewModel as IAbandonableWizardViewModel)!.Abandon(cancellationToken).ConfigureAwait(true);
            await Abandon(cancellationToken).ConfigureAwait(true);
            Result = WorkflowResult.Canceled;
            WizardInteractionBroker.Close();
        }

        /// <summary>
        /// Virtual so a derived workflow can replace the work done on abandoning; by default it
        /// runs OnFinish.
        /// </summary>
        public virtual async Task Abandon(CancellationToken cancellationToken)
        {
            await OnFinish(cancellationToken).ConfigureAwait(true);
        }

        public async Task Restarting(ValueChangeReason context, CancellationToken cancellationToken)
        {
            // The current view model restarts first with the given reason, then the workflow's own
            // Restart runs, which does nothing here unless overridden.
            await (CurrentViewModel as IRestartableWizardViewModel<ValueChangeReason>)!.Restart(context, cancellationToken).ConfigureAwait(true);
            await Restart(cancellationToken).ConfigureAwait(true);
        }

        public virtual Task Restart(CancellationToken cancellationToken) => Task.CompletedTask;

    }
}
