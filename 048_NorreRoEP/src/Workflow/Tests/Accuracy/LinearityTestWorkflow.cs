/*
 * Runs one linearity or sensitivity test as a single-screen wizard workflow for the stage held in
 * the workflow state. Initialize puts the certificate id and device details into the wizard
 * header, and technician and version info into the footer, before awaiting the base
 * initialization. BuildWorkflow asks the test lineup which kind of test applies, and only the
 * screen title differs between the two kinds. Next is disabled, restarts go through the current
 * screen's view model with a reason, and cancelling publishes a certificate-cancelled event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.EP.Master.ViewModel;
using NorreRo.EP.Screens.Linearity;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Exceptions;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Workflow.Tests.Accuracy
{
    public class LinearityTestWorkflow : WorkflowBase<TestWorkflowState<TestId>>,
        IRestartableWorkflow<ValueChangeReason>
    {
        #region Fields

        private readonly IMediator _mediator;
        private readonly ITranslationFactory _translationFactory;
        private readonly MiracalVersion _versionInfo;
        private readonly TechnicianRecord _technicianInfo;
        private readonly IScreenElementFactory _screenElementFactory;

        #endregion

        #region Constructors

        /// <summary>
        /// The base class receives the navigation, dialog and screen monitoring services. The
        /// remaining dependencies are kept here, and each must be non-null or an
        /// ArgumentNullException is thrown.
        /// </summary>
        public LinearityTestWorkflow(
            IDisposable workflowScope,
            IEnumerable<IWorkflowStepDefinition> stepDefinitions,
            IWizardModelInteractionBroker interactionBroker,
            INavigationAutomation navigationAutomation,
            IWizardNavigationHub wizardNavigator,
            IWizardViewModelFactory wizardViewModelFactory,
            IDialogContextFactory dialogContextFactory,
            IMediator mediator,
            ITranslationFactory translationFactory,
            TechnicianRecord technicianInfo,
            MiracalVersion versionInfo,

            IScreenMonitorService<TestId> screenMonitorService,
            IScreenElementFactory screenElementFactory
        )
            : base(
                workflowScope,
                stepDefinitions,
                interactionBroker,
                wizardViewModelFactory,
                navigationAutomation,
                dialogContextFactory,
                wizardNavigator,
                screenMonitorService
            )
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
            _versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
        }

        #endregion

        #region Class Overrides

        /// <summary>
        /// The device details element is fully initialized before it goes into the header, and both
        /// header and footer are set before base.Initialize is awaited.
        /// </summary>
        protected override async Task Initialize(CancellationToken cancellationToken)
        {
            var deviceInfo = _screenElementFactory.CreateElement<DeviceInfoViewModel>("DEVICE-DETAILS");
            await deviceInfo.Initialize(cancellationToken)
                .ConfigureAwait(true);

            WizardInteractionBroker.SetHeaderContent(
                new EpMainHeaderContentModel(WorkflowState.CertificateId,
                    deviceInfo));

            WizardInteractionBroker.SetFooterContent(
                new EpMainFooterContentModel(
                    _technicianInfo,
                    _versionInfo));

            await base.Initialize(cancellationToken).ConfigureAwait(false);
        }

        protected override async Task<IWorkflowStep<TestWorkflowState<TestId>>> BuildWorkflow(CancellationToken cancellationToken)
        {
            // The lineup is fetched while the workflow is built, so the title reflects the lineup
            // as it stands at build time.
            var testLineup = await _mediator.Send(new GetTestsLineupQuery(), cancellationToken).ConfigureAwait(false);

            // Both branches use the step key LINEARITY, the same operations and the same
            // navigation key; only the header differs. Linearity true gives LinearityHeader; false
            // gives SensitivityHeader, even when Sensitivity is also false. The stage then picks
            // the suffix: AsFound adds AsFoundTitle and other stages add AsLeftTitle. For example,
            // LinearityHeader "Linearity" and AsLeftTitle "As left" give "Linearity (As left)".
            return testLineup.Linearity
                ? Step(
                    "LINEARITY",
                    WorkflowState.TestId.Stage == CertificateStage.AsFound
                        ? ChangeableString.Create(
                            _translationFactory.CreateTranslation<LinearityTranslations>(),
                            translation => translation.LinearityHeader + " (" + translation.AsFoundTitle + ")")
                        : ChangeableString.Create(
                            _translationFactory.CreateTranslation<LinearityTranslations>(),
                            translation => translation.LinearityHeader + " (" + translation.AsLeftTitle + ")"),
                    ScreenOps.Cancel | ScreenOps.Finish,
                    "CANCELLABLE-TEST-NAVIGATION"
                )
                : Step(
                    "LINEARITY",
                    WorkflowState.TestId.Stage == CertificateStage.AsFound
                        ? ChangeableString.Create(
                            _translationFactory.CreateTranslation<LinearityTranslations>(),
                            translation => translation.SensitivityHeader + " (" + translation.AsFoundTitle + ")")
                        : ChangeableString.Create(
                            _translationFactory.CreateTranslation<LinearityTranslations>(),
                            translation => translation.SensitivityHeader + " (" + translation.AsLeftTitle + ")"),
                    ScreenOps.Cancel | ScreenOps.Finish,
                    "CANCELLABLE-TEST-NAVIGATION"
                );
        }

        /// <summary>
        /// Next is always disabled. Restart is allowed only when the current view model implements
        /// IRestartableDefinedWizardViewModel and reports CanBeRestarted. Every other command is
        /// decided by the base class.
        /// </summary>
        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));
            switch (args.Command)
            {
                case WorkflowCommand.Next:
                    return false;
                case WorkflowCommand.Restart:
                    return CurrentViewModel is IRestartableDefinedWizardViewModel viewModelWithRestart
                           && viewModelWithRestart.CanBeRestarted;
                default:
                    return await base.EvaluateCanExecuteWorkflowCommand(args)
                        .ConfigureAwait(true);
            }
        }

        /// <summary>
        /// A Restart must arrive as WorkflowCommandExecutedEventArgs&lt;ValueChangeReason?&gt; with
        /// a value; any other args type, or a null Context, throws WorkflowRestartException.
        /// Commands other than Restart go to the base handler.
        /// </summary>
        protected override async Task WorkflowCommandExecuted(
            WorkflowCommandExecutedEventArgs args
        )
        {
            if (args == null) throw new ArgumentNullException(nameof(args));
            if (args.ExecutedCommand == WorkflowCommand.Restart)
            {
                var reason =
                    (args as WorkflowCommandExecutedEventArgs<ValueChangeReason?>)?.Context;

                if (!reason.HasValue)
                {
                    throw new WorkflowRestartException("A restart reason should be defined");
                }

                // The reason is unwrapped only after the HasValue check, and the restart runs on
                // the workflow's own CancellationTokenSource token.
                await Restarting(reason.Value, CancellationTokenSource.Token)
                    .ConfigureAwait(true);
            }
            else
            {
                await base.WorkflowCommandExecuted(args).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Cancelling does not call the base class here; it only publishes CertificateCanceledEvent
        /// through MediatR to the registered notification handlers.
        /// </summary>
        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            await _mediator.Publish(new CertificateCanceledEvent(), cancellationToken).ConfigureAwait(true);
        }

        #endregion

        #region IRestartableWorkflow<ValueChangeReason> Members

        /// <summary>
        /// The current view model's Restart is awaited first, with the reason, and then this
        /// workflow's own Restart, which completes at once.
        /// </summary>
        public async Task Restarting(
            ValueChangeReason context,
            CancellationToken cancellationToken
        )
        {
            await (CurrentViewModel as IRestartableWizardViewModel<ValueChangeReason>)
                .Restart(context, cancellationToken)
                .ConfigureAwait(true);
            await Restart(cancellationToken).ConfigureAwait(true);
        }

        public Task Restart(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
