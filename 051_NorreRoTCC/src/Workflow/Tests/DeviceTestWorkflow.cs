/*
 * Runs a single-screen wizard workflow for one device test. Initialize puts the device header and
 * footer into the wizard, and BuildWorkflow then picks one calibration step from the component
 * type of the state's test DTO. Cancelling dispatches a sub-workflow canceled event. The Restart
 * command is both permitted and handled here: WorkflowCommandExecuted unwraps the operator's
 * reason and passes it, with the workflow's cancellation token, to the current view model's
 * Restart. Every other command falls through to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.TCC.Master.Factories;
using NorreRo.TCC.Screens.BuretteDriveCalibration;
using NorreRo.TCC.Screens.CoulometerBoardCalibration;
using NorreRo.TCC.Screens.DSensCalibration;
using NorreRo.TCC.Workflow.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.Workflow.Tests
{
    public class DeviceTestWorkflow : WorkflowBase<DeviceTestWorkflowState>
    {
        /// <summary>
        /// Used only by the three step builders, to create each screen's translations for its
        /// header text.
        /// </summary>
        private readonly ITranslationFactory _translationFactory;
        /// <summary>
        /// Used only in Initialize, to build the wizard header and footer content.
        /// </summary>
        private readonly IMasterContentModelFactory _masterContentModelFactory;

        /// <summary>
        /// Only OnCancel uses it, to report that this sub-workflow was canceled.
        /// </summary>
        private readonly IAnyEventDispatcher _eventDispatcher;

        public DeviceTestWorkflow(
            IDisposable workflowScope,
            IEnumerable<IWorkflowStepDefinition> stepDefinitions,
            IWizardModelInteractionBroker interactionBroker,
            IWizardViewModelFactory wizardViewModelFactory,
            INavigationAutomation navigationAutomation,
            IDialogContextFactory dialogContextFactory,
            IWizardNavigationHub wizardNavigator,
            IScreenMonitorService<DeviceTestIdDto> screenMonitorService,
            ITranslationFactory translationFactory,
            IMasterContentModelFactory masterContentModelFactory,
            IAnyEventDispatcher eventDispatcher
        )
            : base(
                workflowScope,
                stepDefinitions,
                interactionBroker,
                wizardViewModelFactory,
                navigationAutomation,
                dialogContextFactory,
                wizardNavigator,
                screenMonitorService)
        {
            // Only the three dependencies this class uses itself pass through ThrowIfNull here;
            // the others go straight to the base constructor.
            _translationFactory = translationFactory.ThrowIfNull(nameof(translationFactory));
            _masterContentModelFactory = masterContentModelFactory.ThrowIfNull(nameof(masterContentModelFactory));
            _eventDispatcher = eventDispatcher.ThrowIfNull(nameof(eventDispatcher));
        }

        /// <summary>
        /// Header and footer are set synchronously, so a completed task is returned and the
        /// cancellation token goes unused.
        /// </summary>
        protected override Task Initialize(CancellationToken cancellationToken)
        {
            WizardInteractionBroker.SetHeaderContent(_masterContentModelFactory.CreateDeviceHeader());
            WizardInteractionBroker.SetFooterContent(_masterContentModelFactory.CreateFooter());
            return Task.CompletedTask;
        }

        protected override Task OnCancel(CancellationToken cancellationToken)
        {
            // The event carries no data, and the same event type is dispatched whichever of the
            // three calibration screens is showing.
            _eventDispatcher.Dispatch(new TccSubWorkflowCanceledEvent());
            return Task.CompletedTask;
        }

        protected override Task<bool> EvaluateCanExecuteWorkflowCommand(
            QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // Restart is always allowed during a device test, whatever the base class would decide
            // for the current step.
            if (args.Command == WorkflowCommand.Restart)
            {
                return true.ToCompletedTask();
            }

            return base.EvaluateCanExecuteWorkflowCommand(args);
        }

        protected override Task WorkflowCommandExecuted(WorkflowCommandExecutedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // Restart is handled here instead of by the base class: it restarts the current screen
            // with the operator's reason, and a restart without a reason throws in
            // AsReasonedCommandArgs.
            if (args.ExecutedCommand == WorkflowCommand.Restart)
            {
                return Restart(AsReasonedCommandArgs(args));
            }

            return base.WorkflowCommandExecuted(args);
        }

        /// <summary>
        /// Precondition: the current view model implements
        /// IRestartableWizardViewModel&lt;ValueChangeReason&gt;. The reason taken from args.Context
        /// is handed to its Restart together with the token of the workflow's
        /// CancellationTokenSource. ConfigureAwait(true) resumes on the captured synchronization
        /// context.
        /// </summary>
        private async Task Restart(WorkflowCommandExecutedEventArgs<ValueChangeReason?> args)
        {
            await (CurrentViewModel as IRestartableWizardViewModel<ValueChangeReason>)
                .Restart(args.Context.Value, CancellationTokenSource.Token)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// The step is built without awaiting anything, so it is wrapped in a completed task. For
        /// example, a DTO with ComponentType.BuretteDrive yields the
        /// BURETTE-DRIVE-CALIBRATION-SCREEN step, and any component type other than the three
        /// listed throws NotImplementedException.
        /// </summary>
        protected override Task<IWorkflowStep<DeviceTestWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            switch (WorkflowState.TestDto.ComponentType)
            {
                case ComponentType.CoulometerBoard:
                    return GetCoulometerBoardTestStep().ToCompletedTask();
                case ComponentType.BuretteDrive:
                    return GetBuretteDriveTestStep().ToCompletedTask();
                case ComponentType.DSens:
                    return GetDSensTestStep().ToCompletedTask();
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// All three steps share the navigation model name and offer cancel, suspend and finish (the
        /// footer's finish button ends the test; without it a test ended only by cancelling, which
        /// cancels the certificate); only the screen name and header text differ.
        /// </summary>
        protected IWorkflowStep<DeviceTestWorkflowState> GetCoulometerBoardTestStep()
        {
            return Step(
                "COULOMETER-BOARD-CALIBRATION-SCREEN",
                ChangeableString.Create(_translationFactory.CreateTranslation<CoulometerBoardCalibrationScreenTranslations>(), x => x.Header),
                ScreenOps.Cancel | ScreenOps.Suspend | ScreenOps.Finish,
                "DeviceTestNavigationModel");
        }

        protected IWorkflowStep<DeviceTestWorkflowState> GetBuretteDriveTestStep()
        {
            return Step(
                "BURETTE-DRIVE-CALIBRATION-SCREEN",
                ChangeableString.Create(_translationFactory.CreateTranslation<BuretteDriveScreenTranslations>(), x => x.Header),
                ScreenOps.Cancel | ScreenOps.Suspend | ScreenOps.Finish,
                "DeviceTestNavigationModel");
        }

        protected IWorkflowStep<DeviceTestWorkflowState> GetDSensTestStep()
        {
            return Step(
                "DSENS-CALIBRATION-SCREEN",
                ChangeableString.Create(_translationFactory.CreateTranslation<DSensScreenTranslations>(), x => x.Header),
                ScreenOps.Cancel | ScreenOps.Suspend | ScreenOps.Finish,
                "DeviceTestNavigationModel");
        }

        /// <summary>
        /// Accepts only the generic argument type carrying a nullable ValueChangeReason that has a
        /// value. A plain WorkflowCommandExecutedEventArgs, or one whose Context is null, throws
        /// ArgumentException, so Restart is only reached with a reason.
        /// </summary>
        private static WorkflowCommandExecutedEventArgs<ValueChangeReason?> AsReasonedCommandArgs(
            WorkflowCommandExecutedEventArgs args)
        {
            var withReasonArgs = args as WorkflowCommandExecutedEventArgs<ValueChangeReason?>;
            if (withReasonArgs == null || withReasonArgs.Context.HasValue == false)
            {
                throw new ArgumentException("Reason is required to execute command");
            }

            return withReasonArgs;
        }
    }
}
