/*
 * Drives the BurCalCert certificate wizard over BurCalCertWorkflowState. It sets the master header
 * and footer, chains six screens from customer to final, and turns finish, cancel and suspend into
 * certificate commands sent through the request courier. Whether Suspend and Restart may run is
 * decided here; every other command is left to the base class. An executed Restart goes to the
 * current view model together with the reason carried by the command args. Each screen is passed
 * to the base Step helper as a string key with a translated title and a ScreenOps mode.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.BurCalCert.Master.Factories;
using NorreRo.BurCalCert.Screens.BuretteCalibration;
using NorreRo.BurCalCert.Screens.Device;
using NorreRo.BurCalCert.Screens.Import;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.CommonUi.Screens.Customer;
using NorreRo.CommonUi.Titrators.Screens.FinalScreen;
using NorreRo.CommonUi.Titrators.Screens.TestEquipment;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;

namespace NorreRo.BurCalCert.Workflow
{
    public class BurCalCertWorkflow : WorkflowBase<BurCalCertWorkflowState>
    {

        #region Fields

        private readonly ITranslationFactory _translationFactory;
        /// <summary>
        /// Sends the complete, cancel and suspend certificate commands.
        /// </summary>
        private readonly PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier _courier;
        private readonly IMasterContentModelFactory _masterContentModelFactory;

        #endregion

        #region Constructors

        public BurCalCertWorkflow(IDisposable workflowScope, IEnumerable<IWorkflowStepDefinition> stepDefinitions,
            IMasterContentModelFactory masterContentModelFactory,
            IWizardModelInteractionBroker interactionBroker, IWizardViewModelFactory wizardViewModelFactory,
            INavigationAutomation navigationAutomation, IDialogContextFactory dialogContextFactory,
            IWizardNavigationHub wizardNavigator,
            IScreenMonitorService<TestId> screenMonitorService,
            ITranslationFactory translationFactory,
            PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier courier)
            : base(
                workflowScope, stepDefinitions, interactionBroker, wizardViewModelFactory, navigationAutomation,
                dialogContextFactory, wizardNavigator, screenMonitorService)
        {
            _translationFactory = translationFactory.ThrowIfNull(nameof(translationFactory));
            _courier = courier.ThrowIfNull(nameof(courier));
            _masterContentModelFactory = masterContentModelFactory
                .ThrowIfNull(nameof(masterContentModelFactory));
        }

        #endregion

        #region Methods
        /// <summary>
        /// Finishing sends a CompleteCertificateCommand with no arguments and awaits it, so a
        /// failure in the send surfaces from OnFinish.
        /// </summary>
        protected override async Task OnFinish(CancellationToken cancellationToken)
        {
            await _courier.Send(new CompleteCertificateCommand(), cancellationToken)
                .ConfigureAwait(false);

        }

        /// <summary>
        /// Cancelling sends CancelCertificateCommand, also without arguments.
        /// </summary>
        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            await _courier.Send(new CancelCertificateCommand(), cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Suspending tells the registry, as TCC's workflow does, so the certificate's queue entry
        /// says Suspended and it can be resumed.
        /// </summary>
        protected override async Task OnSuspend(CancellationToken cancellationToken)
        {
            await _courier.Send(new SuspendCertificateCommand(), cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Suspend and Restart are decided here; every other command falls through to the base
        /// rule. Null args throw ArgumentNullException.
        /// </summary>
        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args is null)
            {
                throw new ArgumentNullException(nameof(args));
            }
            bool ret;
            switch (args.Command)
            {
                case WorkflowCommand.Suspend:
                    // Suspend is allowed only when the current view model implements
                    // IWizardCanSuspend and reports CanSuspend as true; any other view model
                    // blocks it.
                    var model = CurrentViewModel as IWizardCanSuspend;
                    ret = model is not null && model.CanSuspend;
                    break;
                case WorkflowCommand.Restart:
                    // Restart is always offered; whether it can actually run is checked only when
                    // it executes, in AsReasonedCommandArgs and Restart.
                    ret = true;
                    break;
                default:
                    ret = await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(false);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// An executed Restart is handled here in place of the base handler; all other commands go
        /// to the base.
        /// </summary>
        protected override Task WorkflowCommandExecuted(WorkflowCommandExecutedEventArgs args)
        {
            if (args is null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            if (args.ExecutedCommand == WorkflowCommand.Restart)
            {
                return Restart(AsReasonedCommandArgs(args));
            }

            return base.WorkflowCommandExecuted(args);
        }

        /// <summary>
        /// Restart needs a reason. The args must be the ValueChangeReason? generic form and carry a
        /// value; plain WorkflowCommandExecutedEventArgs, or args whose Context is null, throw
        /// ArgumentException.
        /// </summary>
        private static WorkflowCommandExecutedEventArgs<ValueChangeReason?> AsReasonedCommandArgs(WorkflowCommandExecutedEventArgs args)
        {
            if (!(args is WorkflowCommandExecutedEventArgs<ValueChangeReason?> reasonedArgs && reasonedArgs.Context.HasValue))
            {
                throw new ArgumentException("Reason is required to execute command");
            }

            return reasonedArgs;
        }

        /// <summary>
        /// Hands the reason to the current view model, which must implement
        /// IRestartableWizardViewModel&lt;ValueChangeReason&gt;, otherwise ArgumentException is
        /// thrown.
        /// </summary>
        private async Task Restart(WorkflowCommandExecutedEventArgs<ValueChangeReason?> args)
        {
            if (!(CurrentViewModel is IRestartableWizardViewModel<ValueChangeReason> restartable))
            {
                throw new ArgumentException($"{nameof(CurrentViewModel)} is not a type of {nameof(IRestartableWizardViewModel<ValueChangeReason>)}");
            }

            // Uses the token of the workflow's own CancellationTokenSource, not a token taken from
            // the args.
            await restartable.Restart(args.Context.Value, CancellationTokenSource.Token).ConfigureAwait(true);
        }


        /// <summary>
        /// Header and footer content is set on the broker before base initialization runs.
        /// </summary>
        protected override Task Initialize(CancellationToken cancellationToken)
        {
            WizardInteractionBroker.SetHeaderContent(_masterContentModelFactory.CreateHeader());
            WizardInteractionBroker.SetFooterContent(_masterContentModelFactory.CreateFooter());

            return base.Initialize(cancellationToken);
        }

        /// <summary>
        /// Builds a straight chain: customer, device, import, test equipment, burette calibration,
        /// final. Each link is a default transition. The final step is given no transitions, so the
        /// path ends there.
        /// </summary>
        protected override Task<IWorkflowStep<BurCalCertWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            var customerStep = CreateCustomerStep();
            var deviceStep = CreateDeviceStep();
            var importStep = CreateImportStep();
            var testEquipmentStep = CreateTestEquipmentStep();
            var buretteCalibrationStep = CreateBuretteCalibrationStep();
            var finalStep = CreateFinalStep();

            customerStep.SetTransitions(WhenDefault().GoTo(deviceStep));
            deviceStep.SetTransitions(WhenDefault().GoTo(importStep));
            importStep.SetTransitions(WhenDefault().GoTo(testEquipmentStep));
            testEquipmentStep.SetTransitions(WhenDefault().GoTo(buretteCalibrationStep));
            buretteCalibrationStep.SetTransitions(WhenDefault().GoTo(finalStep));

            // The customer step is the entry point of the chain.
            return Task.FromResult<IWorkflowStep<BurCalCertWorkflowState>>(customerStep);
        }

        /// <summary>
        /// Each Create*Step pairs a screen key with a title bound to that screen's translation
        /// Header and a ScreenOps mode. Customer and burette calibration are Edit, final is
        /// ViewAndFinish, and the rest are View.
        /// </summary>
        private SimpleWorkflowStep<BurCalCertWorkflowState> CreateCustomerStep()
        {
            return Step("CUSTOMER", ChangeableString.Create<CustomerTranslations>(_translationFactory.CreateTranslation<CustomerTranslations>(), x => x.Header), ScreenOps.Edit);
        }

        private SimpleWorkflowStep<BurCalCertWorkflowState> CreateDeviceStep()
        {
            return Step("DEVICE", ChangeableString.Create<DeviceScreenTranslations>(_translationFactory.CreateTranslation<DeviceScreenTranslations>(), x => x.Header), ScreenOps.View);
        }

        private SimpleWorkflowStep<BurCalCertWorkflowState> CreateImportStep()
        {
            return Step("IMPORT", ChangeableString.Create<ImportScreenTranslations>(_translationFactory.CreateTranslation<ImportScreenTranslations>(), x => x.Header), ScreenOps.View);
        }

        private SimpleWorkflowStep<BurCalCertWorkflowState> CreateTestEquipmentStep()
        {
            return Step("TEST-EQUIPMENT", ChangeableString.Create<TestEquipmentScreenTranslations>(_translationFactory.CreateTranslation<TestEquipmentScreenTranslations>(), x => x.Header), ScreenOps.View);
        }

        private SimpleWorkflowStep<BurCalCertWorkflowState> CreateBuretteCalibrationStep()
        {
            return Step("BURETTE-CALIBRATION", ChangeableString.Create<BuretteScreenTranslations>(_translationFactory.CreateTranslation<BuretteScreenTranslations>(), x => x.Header), ScreenOps.Edit);
        }

        private SimpleWorkflowStep<BurCalCertWorkflowState> CreateFinalStep()
        {
            return Step("FINAL", ChangeableString.Create<FinalScreenTranslations>(_translationFactory.CreateTranslation<FinalScreenTranslations>(), x => x.Header), ScreenOps.ViewAndFinish);
        }

        #endregion Methods
    }
}
