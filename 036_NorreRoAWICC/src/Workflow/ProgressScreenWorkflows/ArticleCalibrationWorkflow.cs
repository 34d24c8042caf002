/*
 * Runs the package calibration screen as a one-step sub-workflow on the progress screen and adds
 * abandon and restart handling on top of the base workflow. The footer is set before base
 * initialization, and the single step comes from BuildWorkflow, since the base receives no step
 * definitions. Whether Abandon and Restart are enabled is taken from the current view model's own
 * flags. Executing them calls into that view model and then, for abandon, finishes the workflow as
 * aborted. Cancelling sends a cancel-certificate command through the mediator.
 */
namespace NorreRo.AWICC.Workflow.ProgressScreenWorkflows
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using MediatR;

    using NorreRo.AWICC.Master.ViewModel;
    using NorreRo.AWICC.Navigation.Commands;
    using NorreRo.AWICC.Screens.PackageCalibration;
    using NorreRo.Engine.Integration;
    using NorreRo.Engine.Navigation;
    using NorreRo.Engine.Navigation.Automation;
    using NorreRo.Engine.Services;
    using NorreRo.Engine.ViewModels.Wizard;
    using NorreRo.Engine.Workflow;
    using NorreRo.Engine.Workflow.Exceptions;
    using NorreRo.Engine.Workflow.Screen;

    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.CancelCertificate;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.Translations;
    using PRIRONOR.WPF.MVVM;

    public class ArticleCalibrationWorkflow : WorkflowBase<ProgressScreenSubWorkflowState>, IAbandonableWorkflow
    {
        #region Fields

        private readonly ITranslationFactory _translationFactory;

        private readonly IMediator _mediator;

        private readonly TechnicianRecord _technicianInfo;

        private readonly MiracalVersion _versionInfo;

        #endregion

        #region Constructors and Destructors

        public ArticleCalibrationWorkflow(
            IDisposable workflowScope,
            IWizardModelInteractionBroker interactionBroker,
            IWizardViewModelFactory wizardViewModelFactory,
            INavigationAutomation navigationAutomation,
            ITranslationFactory translationFactory,
            IDialogContextFactory dialogContextFactory,
            IWizardNavigationHub wizardNavigator,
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
                screenMonitorService)
        {
            // Each dependency is required; a null one fails construction at once instead of at
            // first use.
            this._translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
            this._mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this._technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            this._versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
        }

        #endregion

        #region Methods

        protected override async Task Initialize(CancellationToken cancellationToken)
        {
            // The footer shows the technician and version records, and is set before the base
            // initialization is awaited.
            this.WizardInteractionBroker.SetFooterContent(new AwiccMainFooterContentModel(this._technicianInfo, this._versionInfo));
            await base.Initialize(cancellationToken).ConfigureAwait(false);
        }

        protected override Task<IWorkflowStep<ProgressScreenSubWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            // The workflow is a single step with the package calibration screen id and a
            // translated title. Its screen options combine showing the info bar with monitoring
            // the screen.
            return Task.FromResult<IWorkflowStep<ProgressScreenSubWorkflowState>>(
                this.Step(
                    "PACKAGE-CALIBRATION-SCREEN",
                    ChangeableString.Create(this._translationFactory.CreateTranslation<PackageCalibrationTranslations>(), x => x.Title),
                    ScreenOps.ShowInfoBar | ScreenOps.MonitorScreen,
                    "FINISH-CANCELLABLE-TEST-NAVIGATION",
                    null,
                    false));
        }

        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            // The command is sent with no fields, so it carries no certificate id of its own.
            await this._mediator.Send(new CancelCertificateCommand(), cancellationToken).ConfigureAwait(true);
        }

        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            bool commandState;
            // Abandon and Restart are answered here, and every other command goes to the base
            // class.
            switch (args.Command)
            {
                case WorkflowCommand.Abandon:
                    // Abandon is enabled only when the current view model supports abandoning and
                    // reports CanBeAbandoned; for any other view model it is false.
                    commandState = this.CurrentViewModel is IAbandonableWizardViewModel abandonableViewModel && abandonableViewModel.CanBeAbandoned;
                    break;
                case WorkflowCommand.Restart:
                    // Restart likewise depends on the current view model's CanBeRestarted, and is
                    // false when that view model cannot be restarted.
                    commandState = this.CurrentViewModel is IRestartableDefinedWizardViewModel restartableViewModel && restartableViewModel.CanBeRestarted;
                    break;
                default:
                    commandState = await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(true);
                    break;
            }

            return commandState;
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
                    await this.Abandoning(this.CancellationTokenSource.Token).ConfigureAwait(true);
                    break;
                case WorkflowCommand.Restart:
                    // A restart must carry either RestartOptions or a nullable ValueChangeReason
                    // as its context. The type of the context picks which generic Restarting call
                    // is made.
                    var restartArgs = args as WorkflowCommandExecutedEventArgs<RestartOptions>;
                    if (restartArgs != null)
                    {
                        await this.Restarting(restartArgs.Context, this.CancellationTokenSource.Token).ConfigureAwait(true);
                    }
                    else if (args is WorkflowCommandExecutedEventArgs<ValueChangeReason?> stgChangeArgs)
                    {
                        await this.Restarting(stgChangeArgs.Context, this.CancellationTokenSource.Token).ConfigureAwait(true);
                    }
                    else
                    {
                        // A restart with any other argument type, or none, is rejected with an
                        // exception instead of being ignored.
                        throw new WorkflowRestartException("A restart reason should be defined");
                    }

                    break;
                default:
                    await base.WorkflowCommandExecuted(args).ConfigureAwait(true);
                    break;
            }
        }

        public async Task Abandoning(CancellationToken cancellationToken)
        {
            // The current step's after-step action runs first, so its work is done even if the
            // view model then declines to abandon.
            if (this.CurrentStep.AfterStepAction != null)
            {
                await this.CurrentStep.AfterStepAction(this.WorkflowState, cancellationToken).ConfigureAwait(true);
            }

            // The view model decides: only a true result finishes the workflow, marks it Aborted
            // and closes the wizard. On false, nothing changes beyond the after-step action.
            if (await (this.CurrentViewModel as IAbandonableWizardViewModel).Abandon(cancellationToken).ConfigureAwait(true))
            {
                await this.Abandon(cancellationToken).ConfigureAwait(true);
                this.Result = WorkflowResult.Aborted;
                this.WizardInteractionBroker.Close();
            }
        }

        /// <summary>
        /// Abandoning finishes through the base OnFinish, not the base cancel path; a subclass can
        /// override this.
        /// </summary>
        public virtual async Task Abandon(CancellationToken cancellationToken)
        {
            await base.OnFinish(cancellationToken).ConfigureAwait(true);
        }

        public async Task Restarting<T>(T context, CancellationToken cancellationToken)
        {
            // The restart reaches the view model only if it implements IRestartableWizardViewModel
            // for the exact context type T. For example, a RestartOptions context is ignored by a
            // view model that only handles ValueChangeReason?.
            if (this.CurrentViewModel is IRestartableWizardViewModel<T> restartableViewModel)
            {
                await restartableViewModel.Restart(context, cancellationToken).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
