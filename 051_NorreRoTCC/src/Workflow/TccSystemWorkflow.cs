/*
 * Drives the TCC certificate wizard as a six-screen linear workflow: BuildWorkflow chains the
 * customer, system, test information, test equipment, progress and final screens and returns the
 * first of them. Initialize subscribes to sub-workflow cancel events and sets the master header
 * and footer before the base setup runs. Finish, cancel and suspend each send one certificate
 * command through the request courier, and Dispose drops the event subscriptions registered under
 * this instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.CommonUi.Titrators.Screens.TestEquipment;
using NorreRo.CommonUi.Screens.Customer;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using NorreRo.TCC.Master.Factories;
using NorreRo.TCC.Screens.FinalScreen;
using NorreRo.TCC.Screens.ProgressScreen;
using NorreRo.TCC.Screens.SystemScreen;
using NorreRo.TCC.Screens.TestInformation;
using NorreRo.TCC.Workflow.Events;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.TCC.Application.Certificate.Commands;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;
using PRIRONOR.Certificates.TCC.Application.Workflow.Queries.GetWorkflowName;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using System.Windows;

namespace NorreRo.TCC.Workflow
{
    public class TccSystemWorkflow : WorkflowBase<TccWorkflowState>
    {
        private readonly ITranslationFactory _translationFactory;
        private readonly IRequestCourier _requestCourier;
        private readonly IMasterContentModelFactory _masterContentModelFactory;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;

        /// <summary>
        /// Set only on a disposing call, so a second Dispose(true) skips the unsubscribe; a call
        /// with disposing false leaves it unchanged.
        /// </summary>
        private bool _disposed;

        public TccSystemWorkflow(
            IDisposable workflowScope,
            IRequestCourier requestCourier,
            IEnumerable<IWorkflowStepDefinition> stepDefinitions,
            IWizardModelInteractionBroker interactionBroker,
            IWizardViewModelFactory wizardViewModelFactory,
            INavigationAutomation navigationAutomation,
            IDialogContextFactory dialogContextFactory,
            IWizardNavigationHub wizardNavigator,
            IScreenMonitorService<DeviceTestIdDto> screenMonitorService,
            ITranslationFactory translationFactory,
            IMasterContentModelFactory masterContentModelFactory,
            IAnyEventSubscriptionManager eventSubscriptionManager)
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
            // Each of these own dependencies passes through ThrowIfNull and its result is stored;
            // the remaining arguments go straight to the base constructor.
            _translationFactory = translationFactory.ThrowIfNull(nameof(translationFactory));
            _requestCourier = requestCourier.ThrowIfNull(nameof(requestCourier));
            _masterContentModelFactory = masterContentModelFactory.ThrowIfNull(nameof(masterContentModelFactory));
            _eventSubscriptionManager = eventSubscriptionManager.ThrowIfNull(nameof(eventSubscriptionManager));
        }

        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // Only Suspend gets its own rule: it is allowed just when the current view model
            // implements IWizardCanSuspend with CanSuspend true, so a null view model, or one
            // without that interface, yields false. Every other command is answered by the base
            // class.
            return args.Command switch
            {
                WorkflowCommand.Suspend => CurrentViewModel is IWizardCanSuspend { CanSuspend: true } ,
                _ => await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(false)
            };
        }

        protected override async Task Initialize(CancellationToken cancellationToken)
        {
            // Registered with this instance as the subscriber, which is the key
            // UnsubscribeAllSubscriptions(this) in Dispose removes by.
            _eventSubscriptionManager.Subscribe<TccSubWorkflowCanceledEvent>(this, OnSubWorkflowCanceled);

            // Update HeaderContent with master header
            WizardInteractionBroker.SetHeaderContent(_masterContentModelFactory.CreateHeader());

            // Set Footer content
            WizardInteractionBroker.SetFooterContent(_masterContentModelFactory.CreateFooter());

            await base.Initialize(cancellationToken).ConfigureAwait(false);
        }

        protected override Task<IWorkflowStep<TccWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            // Only the progress screen suspends (its view model decides, as the Suspend query
            // asks; no other screen here can), so it alone is suspendable: a resume replays the
            // data steps up to it.
            var customerStep = Step(
                "CUSTOMER",
                ChangeableString.Create(_translationFactory.CreateTranslation<CustomerTranslations>(), x => x.Header),
                ScreenOps.Process);
            var systemScreenStep = Step(
                "SystemScreenViewModel",
                ChangeableString.Create(_translationFactory.CreateTranslation<SystemScreenTranslations>(), x => x.Header),
                ScreenOps.Process);
            var testInformationScreenStep = Step(
                "TestInformationScreenViewModel",
                ChangeableString.Create(_translationFactory.CreateTranslation<TestInformationScreenTranslations>(), x => x.Header),
                ScreenOps.Process);
            var testEquipmentScreenStep = Step(
                "TEST-EQUIPMENT",
                ChangeableString.Create(_translationFactory.CreateTranslation<TestEquipmentScreenTranslations>(), x => x.Header),
                ScreenOps.Process);

            // From the progress screen the work can be abandoned or parked.
            var testPointsScreenStep = Step(
                "PROGRESS-SCREEN",
                ChangeableString.Create(_translationFactory.CreateTranslation<ProgressScreenTranslations>(), x => x.Header),
                ScreenOps.Process | ScreenOps.Cancel | ScreenOps.Suspend);
            
            // This is the only step carrying ScreenOps.Finish, and it gets no transition below, so
            // it ends the chain.
            var finalScreenStep = Step(
                "FinalScreenViewModel",
                ChangeableString.Create(_translationFactory.CreateTranslation<FinalScreenTranslations>(), x => x.Header),
                ScreenOps.Process | ScreenOps.Finish);

            // The transitions form one straight chain: customer to system, then test information,
            // test equipment, progress and final; each step has a single default exit.
            customerStep.SetTransitions(WhenDefault().GoTo(systemScreenStep));
            systemScreenStep.SetTransitions(WhenDefault().GoTo(testInformationScreenStep));
            testInformationScreenStep.SetTransitions(WhenDefault().GoTo(testEquipmentScreenStep));
            testEquipmentScreenStep.SetTransitions(WhenDefault().GoTo(testPointsScreenStep));
            testPointsScreenStep.SetTransitions(WhenDefault().GoTo(finalScreenStep));

            // The customer step is returned as the entry point; the other steps are reached only
            // through the transitions set above.
            return Task.FromResult<IWorkflowStep<TccWorkflowState>>(customerStep);
        }

        private Task OnSubWorkflowCanceled(TccSubWorkflowCanceledEvent @event,
            CancellationToken cancellationToken)
        {
            // base.Cancel is marshalled onto the WPF application dispatcher, and
            // ConfigureAwait(true) keeps the rest of the lambda on that thread. The task of the
            // dispatched lambda is not awaited, so the handler returns a completed task without
            // waiting for the cancel to finish.
            System.Windows.Application.Current.Dispatcher.Invoke(async () => { await base.Cancel(cancellationToken).ConfigureAwait(true); });

            return Task.CompletedTask;
        }

        protected override async Task OnFinish(CancellationToken cancellationToken)
        {
            // The command is built with no arguments, so it names no certificate itself.
            await _requestCourier.Send(new CompleteCertificateCommand(), cancellationToken).ConfigureAwait(false);
        }

        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            await _requestCourier.Send(new CancelCertificateCommand(), cancellationToken).ConfigureAwait(true);
            
        }

        protected override async Task OnSuspend(CancellationToken cancellationToken)
        {
            // Like OnCancel, this sends an argument-less command and awaits with
            // ConfigureAwait(true); whether suspend is possible at all is decided in
            // EvaluateCanExecuteWorkflowCommand.
            await _requestCourier.Send(new SuspendCertificateCommand(), cancellationToken).ConfigureAwait(true);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing happens only on the first disposing call, while base.Dispose runs on
            // every call, whatever disposing is.
            if (disposing)
            {
                if (!_disposed)
                {
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
