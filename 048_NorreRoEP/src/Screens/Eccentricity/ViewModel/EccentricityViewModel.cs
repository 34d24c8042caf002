using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using VM = NorreRo.Engine.ViewModels;
namespace NorreRo.EP.Screens.Eccentricity.ViewModel
{
	/// <summary>
	///     Represents the logic for the view model logic.
	/// </summary>
	public class EccentricityViewModel : VM.Wizard.HubValidableWizardViewModel,
										 VM.Wizard.IRestartableWizardViewModel<ValueChangeReason>
	{
		private readonly IMediator _mediator;
		private readonly IScreenElementFactory _screenElementFactory;
		private readonly IWorkflowStateHook _workflowStateHook;
		private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
		private readonly EccentricityTranslations _translations;

		private TestId _testId;
		private bool _isDisposed;

		/// <summary>
		/// Gets the setup.
		/// </summary>
		/// <value>The setup.</value>
		public EccentricityTestSetupViewModel TestSetup { get; }

		/// <summary>
		/// Gets the accuracy test setup.
		/// </summary>
		/// <value>The accuracy test setup.</value>
		public EccentricityTestExecutionViewModel TestExecution { get; }


		/// <summary>
		/// Gets the test results.
		/// </summary>
		/// <value>The accuracy test results.</value>
		public EccentricityTestResultsViewModel TestResults { get; }

		/// <summary>
		/// Whether the test can be restarted.
		/// </summary>
		public ViewModelProperty<bool> CanBeRestarted { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Untracked);

		/// <summary>
		/// Initializes a new instance of the <see cref="EccentricityViewModel"/> 
		/// </summary>
		public EccentricityViewModel(Castle.Core.Logging.ILogger logger,
									 IMediator mediator,
									 IScreenElementFactory screenElementFactory,
									 IWorkflowStateHook workflowStateHook,
									 IAnyEventSubscriptionManager eventSubscriptionManager,
									 EccentricityTranslations translations)
		  : base(logger, translations)
		{
			_mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
			_screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
			_workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
			_eventSubscriptionManager =
			   eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
			_translations = translations ?? throw new ArgumentNullException(nameof(translations));

			// The element keys must match the registered screen element names. Each element is
			// released through the same factory in Dispose.
			TestSetup = screenElementFactory.CreateElement<EccentricityTestSetupViewModel>("ECCENTRICITY-TEST-SETUP");
			TestExecution = screenElementFactory.CreateElement<EccentricityTestExecutionViewModel>("ECCENTRICITY-TEST-EXECUTION");
			TestResults = screenElementFactory.CreateElement<EccentricityTestResultsViewModel>("ECCENTRICITY-TEST-RESULTS");

			AddValidables(TestExecution, TestResults, TestSetup);
			AddNotifiables(TestExecution, TestResults, TestSetup);
		}

		/// <inheritdoc />
		protected override async Task Init(CancellationToken cancellationToken)
		{
			//
			// Get information from WF hook.
			//
			var wfState = _workflowStateHook.GetState<TestWorkflowState<TestId>>();
			// The test id must be set before any query or event filter runs. Everything below keys
			// off it.
			_testId = wfState.TestId;

			// Get test state
			TestState testState = await _mediator.Send(new GetEccentricityTestStateQuery
			{
				TestId = _testId
			}, cancellationToken).ConfigureAwait(true);

			//
			// Initialize all components.
			//

			await TestSetup.Initialize(cancellationToken).ConfigureAwait(true);
			await TestExecution.Initialize(cancellationToken).ConfigureAwait(true);
			await TestResults.Initialize(cancellationToken).ConfigureAwait(true);

			//
			// Check cancellation state. 
			//

			await EvaluateTestCancellationState(cancellationToken).ConfigureAwait(true);

			//
			// Helper for setting Position field according to selected tile.
			//
			TestExecution.ReadingGotFocus += EccentricityTestExecutionOnReadingGotFocus;
			TestExecution.ReadingMouseEntered += EccentricityTestExecutionOnReadingMouseEntered;

			//
			// Readonly state
			//

			if (testState == TestState.NotStarted)
			{
				// Only a test that has not started can be edited, so the "all indications must be
				// confirmed" error rule, the setup listeners and the confirmation subscriptions
				// are attached only here.
				TestExecution.AllIndicationsConfirmed.NotifyMust(x => x,
				ChangeableString.Create(_translations, x => x.AllIndicationsMustBeConfirmed), NotificationSeverity.Error);
				TestExecution.RefreshNotifications();
				TestExecution.Validate();

				//
				// Set readonly according to Test Setup status
				//

				TestExecution.SetReadonly(!TestSetup.IsValid);
				TestSetup.ValidationStatusChanged += TestSetupOnValidationStatusChanged;

				//
				// Force reading reevaluation for when test setup form changes.
				//

				TestSetup.UseTare.AfterChange += SetupOnAfterChange;
				TestSetup.TestLoad.AfterChange += SetupOnAfterChange;
				TestSetup.Shape.AfterChange += SetupOnAfterChange;
				TestSetup.Position.AfterChange += SetupOnAfterChange;

				// The initial tare state must match the current setup before any change event
				// fires, otherwise indication 0 would keep its default editability.
				EvaluateTare(isReadonly: !TestSetup.IsValid);

				//
				// Force cancellation state evaluation when indications confirmation changes.
				//

				_eventSubscriptionManager.Subscribe<TestIndicationConfirmedEvent>(this,
					(request, token) => OnIndicationConfirmed(request, token));

				_eventSubscriptionManager.Subscribe<TestIndicationConfirmResetEvent>(this,
					(request, token) => OnIndicationConfirmReset(request, token));
			}
			else
			{
				TestExecution.SetReadonly(true);
			}
		}


		/// <summary>
		/// Both tare mode or test load when changing. For these situations, allow test restart, if necessary.  
		/// </summary>
		private void SetupOnAfterChange(object sender, AfterChangeEventArgs e)
		{
			// Any setup field change re-applies the tare rules. A field edit can flip validity
			// without the tare flag changing.
			EvaluateTare(isReadonly: !TestSetup.IsValid);
		}

		/// <summary>
		/// Whether the test setup is allowing test execution changes.  
		/// </summary>
		private void TestSetupOnValidationStatusChanged(object sender, EventArgs e)
		{
			TestExecution.SetReadonly(!TestSetup.IsValid);
			// Validity also affects the tare row, so the tare rules are re-applied along with the
			// read-only state.
			EvaluateTare(isReadonly: !TestSetup.IsValid);
		}

		/// <summary>
		/// Tare setup and evaluation. 
		/// </summary>
		private void EvaluateTare(bool isReadonly = false)
		{
			// Control tare setup UX
			TestExecution.Indications[0].Indication.IsReadonly = isReadonly || TestSetup.UseTare.Value;
			TestExecution.Indications[0].DirectConnectionEnabled.Populate(!isReadonly && !TestSetup.UseTare.Value,
			 ValueChangeEvents.None);

			// The indication is confirmed by default when tare mode is selected 
			TestExecution.Indications[0].IsConfirmed.Populate(TestSetup.UseTare.Value,
			 ValueChangeEvents.OnlyWhenFocused
										| ValueChangeEvents.OnFocusLost);
		}

		/// <summary>
		/// The focus is on a row now. Therefore, update test load position. 
		/// </summary>
		private void EccentricityTestExecutionOnReadingGotFocus(object sender, ReadingGotFocusEventArgs e)
		{
			// Focus always moves the weight location, even without direct connection, because the
			// user is editing that position's reading. Populating with no events avoids a setup
			// change loop.
			TestSetup.WeightLocation.Populate(new int?(e.Position), ValueChangeEvents.None);
		}
		/// <summary>
		/// Update test load position if allowed.
		/// </summary>
		private void EccentricityTestExecutionOnReadingMouseEntered(object sender, ReadingMouseEnteredEventArgs e)
		{
			// Mouse hover only moves the weight location for readings with direct connection
			// enabled, so that hovering over manual rows does not shift it.
			if (e.DirectConnectionEnabled)
			{
				TestSetup.WeightLocation.Populate(new int?(e.Position), ValueChangeEvents.None);
			}
		}

		/// <summary>
		/// Evaluates whether the test can be canceled.
		/// </summary>
		private async Task
		EvaluateTestCancellationState(CancellationToken cancellationToken)
		{
			// Get entire test execution restarting state & check whether can be cancelled
			var testCancellationState = await _mediator.Send(new GetEccentricityTestRestartingStateQuery
			{
				TestId = _testId
			}, cancellationToken).ConfigureAwait(true);

			// Check test cancellation state
			CanBeRestarted.Populate(testCancellationState.Value.IsExecutable,
				ValueChangeEvents.OnlyWhenFocused | ValueChangeEvents.OnFocusLost);
		}

		/// <summary>
		/// Event when indication is confirmed.
		/// </summary>
		private async Task OnIndicationConfirmed(TestIndicationConfirmedEvent args,
												 CancellationToken cancellationToken)
		{
			// Confirmation events arrive for every test. Events for other tests, or null events,
			// are ignored so that an unrelated test never changes CanBeRestarted.
			if (args?.ReadingId.PointId.TestId != _testId)
			{
				return;
			}

			await EvaluateTestCancellationState(cancellationToken).ConfigureAwait(true);
		}

		/// <summary>
		/// Evaluates whether the test can be canceled.
		/// </summary>
		private async Task OnIndicationConfirmReset(TestIndicationConfirmResetEvent args,
													CancellationToken cancellationToken)
		{
			// The same test filter as for confirmation applies, so that only this test's resets
			// re-evaluate the restart state.
			if (args?.ReadingId.PointId.TestId != _testId)
			{
				return;
			}

			await EvaluateTestCancellationState(cancellationToken).ConfigureAwait(true);
		}

		/// <summary>
		/// Each section is saved before the finish command, so that the test is finished with the
		/// latest setup, readings and results. Returns true to let the wizard proceed.
		/// </summary>
		protected override async Task<bool> Accept(CancellationToken cancellationToken)
		{
			// Save local data
			await TestSetup.Save(cancellationToken).ConfigureAwait(true);
			await TestExecution.Save(cancellationToken).ConfigureAwait(true);
			await TestResults.Save(cancellationToken).ConfigureAwait(true);

			// Finish test 
			await
			 _mediator.Send(new FinishEccentricityTestCommand
			 {
				 Test = new FinishEccentricityTestCandidate
				 {
					 TestId = _testId
				 }
			 }, cancellationToken).ConfigureAwait(true);

			// Reaching here means every save and the finish command completed without throwing.
			return true;
		}

		/// <summary>
		///     Shows the cancel view and cancels the test.
		/// </summary>
		public Task Restart(ValueChangeReason context, CancellationToken cancellationToken)
		{
			// Check cancellation state
			if (!CanBeRestarted)
			{
				// The request is ignored when the restarting state query reports the test as not
				// executable.
				return Task.CompletedTask;
			}

			// The command is sent before the UI is reset, so that the execution panel is not
			// cleared if the restart fails.
			return RestartTest(context, cancellationToken);
		}

		/// <summary>
		/// Cancel running test.
		/// </summary>
		private async Task RestartTest(ValueChangeReason reason, CancellationToken cancellationToken)
		{
			//
			// 1. Restart test.
			//

			// Restart test.
			await _mediator.Send(new RestartEccentricityTestCommand<AuditableRestartEccentricityTestCandidate>
			{
				Test = new AuditableRestartEccentricityTestCandidate
				{
					TestId = _testId,
					Reason = reason
				}
			}, cancellationToken).ConfigureAwait(true);

			//
			// 2. Update UI.
			//

			await TestExecution.Restart(cancellationToken).ConfigureAwait(true);
		}

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					// Validables and notifiables are removed before the elements are released, so
					// that the base class no longer references released elements.
					RemoveValidables(TestSetup, TestExecution, TestResults);
					RemoveNotifiables(TestSetup, TestExecution, TestResults);

					// These handlers are detached even when Init skipped attaching them, because
					// removing a handler that was never added is harmless in C#.
					TestSetup.Position.AfterChange -= SetupOnAfterChange;
					TestSetup.UseTare.AfterChange -= SetupOnAfterChange;
					TestSetup.TestLoad.AfterChange -= SetupOnAfterChange;
					TestSetup.Shape.AfterChange -= SetupOnAfterChange;

					TestSetup.ValidationStatusChanged -= TestSetupOnValidationStatusChanged;

					TestExecution.ReadingGotFocus -= EccentricityTestExecutionOnReadingGotFocus;
					TestExecution.ReadingMouseEntered -= EccentricityTestExecutionOnReadingMouseEntered;

					// screens
					_screenElementFactory.ReleaseElement(TestSetup);
					_screenElementFactory.ReleaseElement(TestExecution);
					_screenElementFactory.ReleaseElement(TestResults);

					// This drops the confirmation and reset subscriptions registered against this
					// instance, so that no event reaches a disposed view model.
					_eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
				}

				// The flag makes repeated Dispose calls skip the cleanup while still passing
				// through to the base class.
				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
