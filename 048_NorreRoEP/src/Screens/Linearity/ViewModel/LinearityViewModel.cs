/*
 * Drives the linearity test wizard step through three child view models for setup, execution and
 * results. Init reads the test id from the workflow state, queries the test state and initializes
 * the children. For a test in progress, Init also ties setup validity to which execution points
 * are editable and listens for indication confirm and reset events. Init and each matching event
 * re-query whether the test can be restarted and store the answer in CanBeRestarted, which gates
 * Restart. Accept saves the children and finishes the test, and Dispose undoes the registrations.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.Linearity.ViewModel
{
   public class LinearityViewModel : HubValidableWizardViewModel, IRestartableWizardViewModel<ValueChangeReason>
   {
      private readonly IMediator _mediator;
      private readonly IScreenElementFactory _screenElementFactory;
      private readonly IWorkflowStateHook _workflowStateHook;
      private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
      private readonly LinearityTranslations _translations;

      /// <summary>
      /// Set in Init from the workflow state; every query, command and event filter below uses it,
      /// so they rely on Init having run first.
      /// </summary>
      private TestId _testId;
      private bool _isDisposed;

      public LinearityTestSetupViewModel TestSetup { get; }
      public LinearityTestExecutionViewModel TestExecution { get; }
      public LinearityTestResultsViewModel TestResults { get; }

      /// <summary>
      /// Kept out of validation and refreshed only by EvaluateTestCancellationState.
      /// </summary>
      public ViewModelProperty<bool> CanBeRestarted { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.SkipValidation);

      public LinearityViewModel(ILogger logger, IMediator mediator, IScreenElementFactory screenElementFactory, IWorkflowStateHook workflowStateHook, IAnyEventSubscriptionManager eventSubscriptionManager, LinearityTranslations translations) :
         base(logger, translations)
      {
         _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
         _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
         _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
         _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
         _translations = translations ?? throw new ArgumentNullException(nameof(translations));

         // Each child is created by the factory under its own key and handed back with
         // ReleaseElement in Dispose.
         TestSetup = screenElementFactory.CreateElement<LinearityTestSetupViewModel>("LINEARITY-TEST-SETUP");
         TestExecution = screenElementFactory.CreateElement<LinearityTestExecutionViewModel>("LINEARITY-TEST-EXECUTION");
         TestResults = screenElementFactory.CreateElement<LinearityTestResultsViewModel>("LINEARITY-TEST-RESULTS");

         AddValidables(TestSetup, TestExecution, TestResults);
         AddNotifiables(TestSetup, TestExecution, TestResults);
      }

      private void TestSetupOnValidationStatusChanged(object sender, EventArgs e)
      {
         RefreshExecutionState();
      }

      private void RefreshExecutionState()
      {
         foreach (var point in TestSetup.TestPoints)
         {
            // An invalid setup point makes its execution point read-only, and a valid one makes it
            // editable again, so fixing a point's setup unlocks its execution entry.
            TestExecution.SetReadonly(!point.IsValid, point.PointId);
         }
      }

      protected override async Task Init(CancellationToken cancellationToken)
      {
         var state = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
         _testId = state.TestId;

         // ConfigureAwait(true) throughout resumes on the captured context, so the view model
         // properties are updated back on the UI context.
         var testState = await _mediator.Send(new GetLinearityTestStateQuery
         {
            TestId = _testId
         }, cancellationToken).ConfigureAwait(true);

         await TestSetup.Initialize(cancellationToken).ConfigureAwait(true);
         await TestExecution.Initialize(cancellationToken).ConfigureAwait(true);
         await TestResults.Initialize(cancellationToken).ConfigureAwait(true);

         // Runs after the children are initialized, so CanBeRestarted reflects the loaded test
         // before any confirm or reset event is handled.
         await EvaluateTestCancellationState(cancellationToken).ConfigureAwait(true);

         if (testState == TestState.InProgress)
         {
            // Registers the requirement that AllIndicationsConfirmed be true, with its translated
            // message. Execution is then refreshed and validated so the requirement shows at once.
            TestExecution.AllIndicationsConfirmed.NotifyMust(
               x => x,
               ChangeableString.Create(_translations, x => x.AllIndicationsMustBeConfirmed));

            TestExecution.RefreshNotifications();
            TestExecution.Validate();

            RefreshExecutionState();
            // The handler and subscriptions are attached only here, so a test that is not in
            // progress gets no live updates.
            TestSetup.ValidationStatusChanged += TestSetupOnValidationStatusChanged;
            _eventSubscriptionManager.Subscribe<TestIndicationConfirmedEvent>(this, OnIndicationConfirmed);
            _eventSubscriptionManager.Subscribe<TestIndicationConfirmResetEvent>(this, OnIndicationConfirmReset);
         }
         else
         {
            TestExecution.SetReadonly(true);
         }
      }

      private async Task OnIndicationConfirmed(TestIndicationConfirmedEvent args, CancellationToken cancellationToken)
      {
         // Events about readings of another test return early; only this test's confirmations
         // re-query the restart state.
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

      private async Task EvaluateTestCancellationState(CancellationToken cancellationToken)
      {
         var queryTestCancellationAllowed = new GetLinearityTestRestartingStateQuery
         {
            TestId = _testId
         };

         var testCancellationState = await _mediator.Send(queryTestCancellationAllowed, cancellationToken).ConfigureAwait(true);

         // Stores IsExecutable from the query result. Restart reads it without querying again, so
         // it is only as fresh as the last Init or matching event.
         CanBeRestarted.Populate(testCancellationState.Value.IsExecutable);
      }

      /// <summary>
      /// Saves setup, execution and results in that order, then finishes the test. An exception
      /// from any save propagates, and the finish command is then not sent.
      /// </summary>
      protected override async Task<bool> Accept(CancellationToken cancellationToken)
      {
         await TestSetup.Save(cancellationToken).ConfigureAwait(true);
         await TestExecution.Save(cancellationToken).ConfigureAwait(true);
         await TestResults.Save(cancellationToken).ConfigureAwait(true);

         await _mediator.Send(new FinishLinearityTestCommand
         {
            Test = new FinishLinearityTestCandidate
            {
               TestId = _testId
            }
         }, cancellationToken).ConfigureAwait(true);

         return true;
      }

      public Task Restart(ValueChangeReason context, CancellationToken cancellationToken)
      {
         // Returns without error or message when the last evaluation said restarting is not
         // allowed.
         if (!CanBeRestarted.Value)
         {
            return Task.CompletedTask;
         }

         return RestartTest(context, cancellationToken);
      }

      private async Task RestartTest(ValueChangeReason reason, CancellationToken cancellationToken)
      {
         await _mediator.Send(new RestartLinearityTestCommand<AuditableRestartLinearityTestCandidate>
         {
            Test = new AuditableRestartLinearityTestCandidate
            {
               TestId = _testId,
               Reason = reason
            }
         }, cancellationToken).ConfigureAwait(true);

         // Runs only after the restart command completes; if the command throws, the execution
         // element is left as it was.
         await TestExecution.Restart(cancellationToken).ConfigureAwait(true);
      }

      /// <summary>
      /// The _isDisposed guard releases the children and subscriptions at most once, while
      /// base.Dispose is still called on every call.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (!_isDisposed)
         {
            if (disposing)
            {
               RemoveValidables(TestSetup, TestExecution, TestResults);
               RemoveNotifiables(TestSetup, TestExecution, TestResults);
               // Detaching also runs when Init took the read-only branch and never attached this
               // handler.
               TestSetup.ValidationStatusChanged -= TestSetupOnValidationStatusChanged;
               _screenElementFactory.ReleaseElement(TestSetup);
               _screenElementFactory.ReleaseElement(TestExecution);
               _screenElementFactory.ReleaseElement(TestResults);
               // Drops the confirm and reset subscriptions made in Init, which were registered
               // with this instance as their owner.
               _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
            }

            _isDisposed = true;
         }

         base.Dispose(disposing);
      }
   }
}
