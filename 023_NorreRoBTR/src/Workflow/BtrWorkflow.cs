/*
 * Runs a three-screen wizard for one certificate: customer, then progress summary, then final
 * screen, linked by default transitions. Initialize sets the "BTR" translation area and the
 * footer, runs base initialization, and then subscribes to certificate-canceled events. Cancel and
 * finish both unsubscribe, delete the stored workflow state and publish an event through the
 * mediator. The _isDuringCertificateCancellation flag, set by the event handler around its Cancel
 * call, keeps OnCancel from publishing another CertificateCanceledEvent while it handles that
 * event. Suspension is rejected.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.WPF.MVVM;
using NorreRo.BTR.Master.ViewModel;
using NorreRo.BTR.Screens.FinalScreen;
using NorreRo.BTR.Screens.ProgressSummary;
using NorreRo.CommonUi.Screens.Customer;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Impl;

using MediatR;

namespace NorreRo.BTR.Workflow
{
    class BtrWorkflow : WorkflowBase<BtrWorkflowState>
    {
        /// <summary>
        /// Passed to SetActiveArea at the very start of Initialize, before the footer is set and
        /// before base initialization runs.
        /// </summary>
        private const string TranslationArea = "BTR";        

        public BtrWorkflow(
            IDisposable workflowScope, 
            IEnumerable<IWorkflowStepDefinition> stepDefinitions, 
            IWorkflowStateHook workflowStateHook, 
            IWizardModelInteractionBroker interactionBroker, 
            IWizardViewModelFactory wizardViewModelFactory, 
            ITranslationFactory translationFactory, 
            IMediator mediator,
            INavigationAutomation navigationAutomation,
            IDialogContextFactory dialogContextFactory,
            TechnicianRecord technicianInfo,
            MiracalVersion versionInfo,
            IWizardNavigationHub wizardNavigator,
            IWorkflowStateStorageResolver<BtrWorkflowState> stateStorageResolver, 
            IAnyEventSubscriptionManager eventSubscriptionManager,
            IScreenMonitorService<TestId> screenMonitorService,
            ITranslationLocationResolver translationLocationResolver)
                : base(
                    workflowScope, stepDefinitions, interactionBroker, 
                    wizardViewModelFactory, navigationAutomation, 
                    dialogContextFactory, wizardNavigator, screenMonitorService)
        {
            // Only the dependencies this class stores are checked here. Those forwarded to the
            // base constructor are not checked in this class.
            if (versionInfo == null)
                throw new ArgumentNullException(nameof(versionInfo));            
            if (stateStorageResolver == null)
                throw new ArgumentNullException(nameof(stateStorageResolver));
            if (eventSubscriptionManager == null)
                throw new ArgumentNullException(nameof(eventSubscriptionManager));
            if (translationLocationResolver == null)
                throw new ArgumentNullException(nameof(translationLocationResolver));
            if (technicianInfo == null)
                throw new ArgumentNullException(nameof(technicianInfo));
            if (workflowStateHook == null)
                throw new ArgumentNullException(nameof(workflowStateHook));
            if (translationFactory == null)
                throw new ArgumentNullException(nameof(translationFactory));
            if (mediator == null)
                throw new ArgumentNullException(nameof(mediator));

            _versionInfo = versionInfo;
            _stateStorageResolver = stateStorageResolver;
            _eventSubscriptionManager = eventSubscriptionManager;
            _translationLocationResolver = translationLocationResolver;
            _technicianInfo = technicianInfo;
            _workflowStateHook = workflowStateHook;
            _translationFactory = translationFactory;
            _mediator = mediator;
        }

        protected override async Task Initialize(CancellationToken cancellationToken)
        {            
            _translationLocationResolver.SetActiveArea(TranslationArea);            

            // The footer is built from the technician record and version info, which the
            // constructor has already checked for null.
            WizardInteractionBroker.SetFooterContent(new BtrMainFooterContentModel(_technicianInfo, _versionInfo));

            // The subscription below is made only after base initialization completes, so cancel
            // events raised before that point reach no handler here. ConfigureAwait(false) means
            // the rest of the method may not run on the calling context.
            await base.Initialize(cancellationToken).ConfigureAwait(false);            

            // The subscription is keyed by this instance, the same key the OnCancel, OnFinish and
            // OnSuspend overrides pass to UnsubscribeAllSubscriptions.
            _eventSubscriptionManager.Subscribe<CertificateCanceledEvent>(
                this, 
                OnCertificateCanceled, 
                null);
        }

        /// <summary>
        /// Builds the steps and their links, and returns the customer step as the entry point. The
        /// ScreenOps flags widen along the path: the customer step only allows Cancel, the summary
        /// step adds MoveBack, and the final step adds Finish. The final step gets no transitions,
        /// so it closes the path.
        /// </summary>
        protected override Task<IWorkflowStep<BtrWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            var customerStep = Step("CUSTOMER",
                ChangeableString.Create(
                    _translationFactory.CreateTranslation<CustomerTranslations>(),
                    x => x.Header
                ),
                ScreenOps.Cancel,
                headerModelName: "DEVICE-INFO-HEADER");

            var progressSummaryStep = Step("PROGRESS-SUMMARY",
                ChangeableString.Create(
                    _translationFactory.CreateTranslation<ProgressSummaryTranslations>(),
                    x => x.Header
                ),
                ScreenOps.MoveBack | ScreenOps.Cancel,
                navigationModelName: "SUMMARY-NAVIGATION",
                headerModelName: "DEFAULT-CERTIFICATE-HEADER");

            var finalScreenStep = Step("FINAL-SCREEN",
                ChangeableString.Create(
                    _translationFactory.CreateTranslation<FinalScreenTranslations>(),
                    x => x.Header
                ),
                ScreenOps.MoveBack | ScreenOps.Cancel | ScreenOps.Finish,
                headerModelName: "FINAL-SCREEN-HEADER");

            // Each default transition leads only forward, so the order is always customer, then
            // summary, then final.
            customerStep.SetTransitions(WhenDefault().GoTo(progressSummaryStep));
            progressSummaryStep.SetTransitions(WhenDefault().GoTo(finalScreenStep));            

            // No asynchronous work is done, so the entry step is wrapped in an already completed
            // task.
            return Task.FromResult<IWorkflowStep<BtrWorkflowState>>(customerStep);
        }

        protected override async Task OnCancel(CancellationToken cancellationToken)
        {
            // Unsubscribing comes first, so this instance stops handling canceled events before
            // its stored state is deleted and any event is published.
            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

            await _stateStorageResolver.TryDelete(cancellationToken).ConfigureAwait(false);

            // When this cancel was started by OnCertificateCanceled, the flag is true and
            // publishing is skipped. This avoids raising the same kind of event that caused the
            // cancel.
            if (!_isDuringCertificateCancellation)
            {
                await _mediator.Publish(new CertificateCanceledEvent(), cancellationToken).ConfigureAwait(false);
            }
        }

        protected override async Task OnFinish(CancellationToken cancellationToken)
        {
            // Same teardown order as OnCancel, except that a finished event is always published
            // because no flag applies.
            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

            await _stateStorageResolver.TryDelete(cancellationToken).ConfigureAwait(false);

            await _mediator.Publish(new CertificateFinishedEvent(), cancellationToken).ConfigureAwait(false);            
        }

        /// <summary>
        /// The method is not async, so the exception is thrown straight to the caller rather than
        /// returned in a faulted task. The subscription is still removed first.
        /// </summary>
        protected override Task OnSuspend(CancellationToken cancellationToken)
        {
            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

            throw new NotSupportedException("Suspending is not supported in BTR");
        }

        /// <summary>
        /// Written only by OnCertificateCanceled and read only by OnCancel.
        /// </summary>
        private bool _isDuringCertificateCancellation = false;
        private readonly NorreRo.Engine.Integration.IWorkflowStateStorageResolver<BtrWorkflowState> _stateStorageResolver;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly ITranslationLocationResolver _translationLocationResolver;
        private readonly TechnicianRecord _technicianInfo;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly ITranslationFactory _translationFactory;
        private readonly IMediator _mediator;
        private readonly MiracalVersion _versionInfo;

        /// <summary>
        /// The flag is reset in finally, so it is cleared even if Cancel throws. It is cleared
        /// only once the task returned by Cancel completes, so the part of OnCancel that runs
        /// after an await still sees it true.
        /// </summary>
        private async Task OnCertificateCanceled(CertificateCanceledEvent data, CancellationToken token)
        {            
            // Set before Cancel is awaited, so OnCancel sees true for the whole run of this
            // handler's cancel.
            _isDuringCertificateCancellation = true;

            try
            {
                await Cancel(token).ConfigureAwait(false);
            }
            finally
            {
                _isDuringCertificateCancellation = false;
            }            
        }
    }
}
