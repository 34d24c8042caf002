/*
 * Drives one repeatability test through a wizard screen built from three child view models: setup,
 * execution and results. Init reads the test id from the workflow state, registers the setup and
 * execution children with the state factory, and initializes the three children. It then works out
 * whether abandoning and restarting are allowed, and for an in-progress test wires the rules that
 * link the children. Confirmation events re-check the abandon and restart flags, and a separation
 * event switches the screen to a new test id. Accept saves every child before finishing the test,
 * and Dispose undoes each registration and subscription.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
using PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Services.Tests;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Translations;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Extensions;

namespace NorreRo.EP.Screens.Repeatability.ViewModel
{
    public class RepeatabilityViewModel : 
        HubValidableWizardViewModel,
        IAbandonableWizardViewModel, IRestartableDefinedWizardViewModel
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IMediator _mediator;
        private readonly IWorkflowStateHook _stateHook;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly ITestViewModelStateFactory _testViewModelStateFactory;
        /// <summary>
        /// Not readonly because a separation event replaces it; every later query, command and
        /// event filter uses the current value.
        /// </summary>
        private TestId _testId;
        private readonly RepeatabilityTranslations _translations;
        /// <summary>
        /// Makes the cleanup in Dispose run at most once, even if Dispose is called repeatedly.
        /// </summary>
        private bool _isDisposed;

        public RepeatabilityTestSetupViewModel TestSetup { get; }
        public RepeatabilityExecutionViewModel TestExecution { get; }
        public RepeatabilityTestResultsViewModel TestResults { get; }

        // ReSharper disable once NotNullMemberIsNotInitialized
        public RepeatabilityViewModel(ILogger logger,
            IScreenElementFactory screenElementFactory,
            IMediator mediator,
            IWorkflowStateHook stateHook,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            ITestViewModelStateFactory testViewModelStateFactory,
            RepeatabilityTranslations translations) : base(logger, translations)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _stateHook = stateHook ?? throw new ArgumentNullException(nameof(stateHook));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _testViewModelStateFactory = testViewModelStateFactory ?? throw new ArgumentNullException(nameof(testViewModelStateFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            // Children come from the factory under fixed keys and are handed back to it with
            // ReleaseElement in Dispose.
            TestSetup = screenElementFactory.CreateElement<RepeatabilityTestSetupViewModel>("REPEATABILITY-TEST-SETUP");
            TestExecution = screenElementFactory.CreateElement<RepeatabilityExecutionViewModel>("REPEATABILITY-TEST-EXECUTION");
            TestResults = screenElementFactory.CreateElement<RepeatabilityTestResultsViewModel>("REPEATABILITY-TEST-RESULT");
            // Registers the children with the base class for validation and notification handling;
            // Dispose removes them in the same grouping.
            AddValidables(TestSetup, TestExecution, TestResults);
            AddNotifiables(TestSetup, TestExecution, TestResults);
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // Assumes the workflow has already stored a TestWorkflowState<TestId>; the test id is
            // taken from it before anything else uses _testId.
            var state = _stateHook.GetState<TestWorkflowState<TestId>>();
            _testId = state.TestId;
            // Registered before any child is initialized; Dispose unregisters it.
            _testViewModelStateFactory.RegisterViewModelState(_testId, TestSetup, TestExecution);
            var testState = await _mediator
                                 .Send(new GetRepeatabilityTestStateQuery
                                       {
                                           TestId = _testId
                                       },
                                     cancellationToken)
                                 .ConfigureAwait(true);
            // Children are initialized one after another in this order, each awaited, and the
            // abandon and restart flags are only evaluated once all three are ready.
            await TestResults.Initialize(cancellationToken).ConfigureAwait(true);
            await TestSetup.Initialize(cancellationToken).ConfigureAwait(true);
            await TestExecution.Initialize(cancellationToken).ConfigureAwait(true);
            await EvaluateTestCancellationState(cancellationToken).ConfigureAwait(true);

            // Only a test in progress gets the confirmation rule, the read-only coupling and the
            // indication subscriptions; other states only listen for separation.
            if (testState == TestState.InProgress)
            {
                // Adds a rule requiring AllIndicationsConfirmed to be true, with an error-level
                // translated message shown while it is false.
                TestExecution.AllIndicationsConfirmed.NotifyMust(x => x,
                                                                 ChangeableString.Create<RepeatabilityTranslations>(_translations,
                                                                                                                    x => x.AllIndicationsMustBeConfirmed),
                                                                 NotificationSeverity.Error);
                // Refresh and validate right away, so the new rule shows without waiting for the
                // next change.
                TestExecution.RefreshNotifications();
                TestExecution.Validate();
                // Execution stays read-only while setup is invalid; the handler subscribed next
                // keeps this in sync later.
                TestExecution.SetReadonly(!TestSetup.IsValid);
                TestSetup.ValidationStatusChanged += TestSetupOnValidationStatusChanged;
                // Confirming or resetting an indication can change whether the test may be
                // abandoned or restarted, so both events re-run the cancellation query.
                _eventSubscriptionManager.Subscribe<TestIndicationConfirmedEvent>(this, OnIndicationConfirmed);
                _eventSubscriptionManager.Subscribe<TestIndicationConfirmResetEvent>(this, OnIndicationConfirmReset);
            }

            // Subscribed whatever the test state, so the screen follows the test even when it is
            // not in progress.
            _eventSubscriptionManager.Subscribe<RepeatabilityTestSeparatedEvent>(this, OnTestSeparated);
        }

        /// <summary>
        /// Follows a test that has been split off. Example: if _testId is A and the event has
        /// OldTestId A and a new test B, _testId becomes B and the workflow state becomes (same
        /// certificate, B).
        /// </summary>
        private Task OnTestSeparated(RepeatabilityTestSeparatedEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Separations of other tests are ignored, leaving both _testId and the workflow state
            // unchanged.
            if (_testId != data.OldTestId)
            {
                return Task.CompletedTask;
            }

            _testId = data.Test.TestId;
            var state = _stateHook.GetState<TestWorkflowState<TestId>>();
            // A new state object is stored, keeping the certificate id and replacing only the test
            // id, so later readers of the workflow state see the new test.
            _stateHook.SetState(new TestWorkflowState<TestId>(state.CertificateId, _testId));
            return Task.CompletedTask;
        }

        private void TestSetupOnValidationStatusChanged(object sender, EventArgs e)
        {
            TestExecution.SetReadonly(!TestSetup.IsValid);
        }

        private async Task OnIndicationConfirmed(TestIndicationConfirmedEvent args, CancellationToken cancellationToken)
        {
            // Only readings that belong to the current test trigger a re-check; when args is null,
            // the ?. chain yields null for the comparison.
            if (args?.ReadingId.PointId.TestId != _testId)
            {
                return;
            }

            await EvaluateTestCancellationState(cancellationToken).ConfigureAwait(true);
        }

        private async Task OnIndicationConfirmReset(TestIndicationConfirmResetEvent args, CancellationToken cancellationToken)
        {
            if (args?.ReadingId.PointId.TestId != _testId)
            {
                return;
            }

            await EvaluateTestCancellationState(cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Asks the application layer which cancellation actions are executable for the current
        /// test and pushes the answers into the two bindable flags.
        /// </summary>
        private async Task EvaluateTestCancellationState(CancellationToken cancellationToken)
        {
            var r = await _mediator.Send(new GetRepeatabilityTestCancellationStateQuery
            {
                TestId = _testId
            }, cancellationToken).ConfigureAwait(true);

            // Each flag reflects only the IsExecutable part of its action.
            CanBeAbandoned.Populate(r.Value.Abandoning.IsExecutable);
            CanBeRestarted.Populate(r.Value.Restarting.IsExecutable);
        }

        public ViewModelProperty<bool> CanBeAbandoned { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.AllowAlways);

        /// <summary>
        /// Saves setup, execution and results in that order, then finishes the test; if any save
        /// throws, the finish command is not sent.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            await TestSetup.Save(cancellationToken).ConfigureAwait(true);
            await TestExecution.Save(cancellationToken).ConfigureAwait(true);
            await TestResults.Save(cancellationToken).ConfigureAwait(true);
            await _mediator
                  .Send(new FinishRepeatabilityTestCommand
                  {
                      Test = new FinishRepeatabilityTestCandidate
                      {
                          TestId = _testId
                      }
                  }, cancellationToken)
                  .ConfigureAwait(true);
            // Always reports acceptance once every step has completed without throwing.
            return true;
        }

        public ViewModelProperty<bool> CanBeRestarted { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.AllowAlways);

        /// <summary>
        /// Returns false without sending anything while CanBeAbandoned compares equal to false;
        /// otherwise the command result decides.
        /// </summary>
        public async Task<bool> Abandon(CancellationToken cancellationToken)
        {
            if (CanBeAbandoned == false)
            {
                return false;
            }

            // Match turns a successful result into true and a failed one into false, so the caller
            // gets a plain success flag.
            return await _mediator.Send(new AbandonRepeatabilityTestCommand<AuditableAbandonRepeatabilityTestCandidate>
                                        {
                                            Test = new AuditableAbandonRepeatabilityTestCandidate
                                                   {
                                                       TestId = _testId,
                                                   }
                                        }, cancellationToken)
                                  .Match(x => true, x => false)
                                  .ConfigureAwait(false);
        }

        /// <summary>
        /// Does nothing when restarting is not allowed, returning an already completed task.
        /// </summary>
        public Task Restart(ValueChangeReason context, CancellationToken cancellationToken)
        {
            if (CanBeRestarted == false)
            {
                return Task.CompletedTask;
            }

            return RestartTest(context, cancellationToken);
        }

        /// <summary>
        /// Sends the restart command with the given reason, then resets the execution child. If the
        /// command throws, the child is left unchanged.
        /// </summary>
        private async Task RestartTest(ValueChangeReason reason, CancellationToken cancellationToken)
        {
            await _mediator.Send(new RestartRepeatabilityTestCommand<AuditableRestartRepeatabilityTestCandidate>
                           {
                               Test = new AuditableRestartRepeatabilityTestCandidate()
                                      {
                                          TestId = _testId,
                                          Reason = reason,
                                      }
                           },
                         cancellationToken)
                 .ConfigureAwait(true);
            await TestExecution.Restart(cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Cleanup of managed state happens only on the first call with disposing true; the base
        /// class is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(TestSetup, TestExecution, TestResults);
                    RemoveNotifiables(TestSetup, TestExecution, TestResults);
                    // Removing the handler is harmless even if Init never added it, for example
                    // when the test was not in progress.
                    TestSetup.ValidationStatusChanged -= TestSetupOnValidationStatusChanged;
                    _testViewModelStateFactory.UnregisterViewModelState();
                    _screenElementFactory.ReleaseElement(TestSetup);
                    _screenElementFactory.ReleaseElement(TestExecution);
                    _screenElementFactory.ReleaseElement(TestResults);
                    // Drops every subscription this instance made, covering both the separation
                    // event and the two indication events.
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
