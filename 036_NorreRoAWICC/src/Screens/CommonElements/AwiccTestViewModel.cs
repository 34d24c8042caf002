/*
 * Serves as the base wizard view model for an AWICC test screen: it reads the progress-screen
 * workflow state once at construction, tells an attached conveyor observer about the current
 * conveyor and test type when the screen initialises, and decides how a restart should proceed.
 * The restart path either trusts manual entry, uses already confirmed indications, or asks the
 * direct connection service to discard or return the test order. A returned order is handed to the
 * subclass's RestartLMDC. The outcome travels through a TaskCompletionSource of Maybe<bool> and is
 * written back onto the RestartOptions flags. The observer field is shared between AttachObserver,
 * DetachObserver, Init and Dispose.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using Castle.Core.Logging;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Enums;

using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Navigation.Commands;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;

using NorreRo.CommonUi.Services;

using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.Engine.ViewModels.Wizard;

using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.CommonElements
{
	/// <summary>
	/// Implements both restart interfaces: the RestartOptions overload is implemented here, while
	/// the ValueChangeReason? overload and RestartLMDC are left to subclasses.
	/// </summary>
	public abstract class AwiccTestViewModel : HubValidableStagedWizardViewModel,
	                                           IRestartableWizardViewModel<RestartOptions>,
	                                           IRestartableWizardViewModel<ValueChangeReason?>,
	                                           IConveyorObserverable
	{
		#region Fields

		/// <summary>
		/// Used only by Restart, to discard the current test order or obtain its response.
		/// </summary>
		private readonly IDirectConnectionService _directConnectionService;
		/// <summary>
		/// Set by AttachObserver and cleared by DetachObserver or Dispose(true); while it is null,
		/// Init notifies nobody.
		/// </summary>
		private          IConveyorObserver        _conveyorObserver;

		/// <summary>
		/// Makes the observer detach happen only on the first Dispose call, while the base Dispose
		/// still runs on every call.
		/// </summary>
		private bool _isDisposed;

		#endregion

		#region Public properties

		/// <summary>
		/// When true, Restart skips the service call entirely and allows the audit reason to be
		/// dismissed.
		/// </summary>
		public ViewModelProperty<bool> IsManualEntry { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.DeclareForIsDirty);
		/// <summary>
		/// Only ever set to true here, by Restart, once the restart is allowed to continue; it is
		/// never reset in this class.
		/// </summary>
		public ViewModelProperty<bool> CanBeRestarted { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.DeclareForIsDirty);
		public ViewModelProperty<bool> CanBeAbandoned { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.DeclareForIsDirty);

		public abstract Task Restart(ValueChangeReason? context, CancellationToken cancellationToken);
		/// <summary>
		/// Invoked from the service callback with the returned order; a failure result makes the
		/// restart outcome None, which stops the restart.
		/// </summary>
		private protected abstract Task<Result<Unit, IValidationState>> RestartLMDC(TestOrderDto dto, CancellationToken cancellationToken);
		#endregion

		#region Protected properties

		private protected bool CanSendTestToAWI { get; set; }
		private protected bool CanLoadFromLMDC { get; set; }
		/// <summary>
		/// Becomes the dismiss outcome when indications are already confirmed, and makes dismissal
		/// possible even when the returned order holds timed indications.
		/// </summary>
		private protected bool TestResultsCollected { get; set; }
		/// <summary>
		/// When true, Restart does not contact the service and decides only from
		/// TestResultsCollected.
		/// </summary>
		private protected virtual bool AnyIndicationsConfirmed { get; set; }

		protected ProgressScreenSubWorkflowState State { get; }

		#endregion

		#region Private properties

		/// <summary>
		/// Passed to the conveyor observer in Init so it learns which test type the conveyor
		/// selection belongs to.
		/// </summary>
		private AwiccTestType _testType { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// The base constructor runs first; after that, workflowStateHook, directConnectionService
		/// and awiccTestType are null-checked in that order, so the first null among them
		/// determines which ArgumentNullException is thrown.
		/// </summary>
		protected AwiccTestViewModel(IDirectConnectionService directConnectionService, IHeaderModel headerModel, ILogger logger,
		                             IRequestCourier requestCourier,
		                             MasterTranslations masterTranslations,
		                             string title, IWorkflowStateHook workflowStateHook, AwiccTestType awiccTestType) :
			base(headerModel, logger, requestCourier, masterTranslations, title)
		{
			if (workflowStateHook == null)
			{
				throw new ArgumentNullException(nameof(workflowStateHook));
			}

			_directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));

			// The state object is fetched once here; Init and subclasses read it later, for
			// example for State.TestId.ConveyorNumber.
			State = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

			_testType = awiccTestType ?? throw new ArgumentNullException(nameof(awiccTestType));
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Sets up async services and performs setup operations prior to loading or registering screen fields and controls within container.
		/// </summary>
		/// <returns>A task that completes with the initialization is complete.</returns>
		protected override Task Init(CancellationToken cancellationToken)
		{
			// Notifies the observer before the base initialisation runs; with no observer
			// attached, the conditional call does nothing.
			_conveyorObserver?.SelectedConveyorChanged(State.TestId.ConveyorNumber, _testType);
			return base.Init(cancellationToken);
		}

		public virtual async Task Restart(RestartOptions context, CancellationToken cancellationToken)
		{
			// Carries the restart decision: Some(true) means the audit reason may be dismissed,
			// Some(false) means it may not, and None means the restart must not continue.
			var canDismissAuditReason = new TaskCompletionSource<Maybe<bool>>();

			void FetchTestOrder()
			{
				// Set only once the callback starts running, so the check after the service call
				// can tell whether the callback has run before the call returned.
				var callbackInvoked = false;

				if (!AnyIndicationsConfirmed)
				{
					_directConnectionService.DiscardTestOrderOrGetResponse<PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder, TestOrderDto>(new PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.SingleStringParam(), async dto =>
				                                                                                                                                                    {
				                                                                                                                                                    	callbackInvoked = true;
				                                                                                                                                                    	try
				                                                                                                                                                    	{
				                                                                                                                                                    		var result = await RestartLMDC(dto, cancellationToken)
					                                                                                                                                                    		.ConfigureAwait(false);

				                                                                                                                                                    		// A failed restart leaves the outcome unset, so the
				                                                                                                                                                    		// finally below turns it into None.
				                                                                                                                                                    		if (result.IsFailure)
				                                                                                                                                                    		{
				                                                                                                                                                    			return;
				                                                                                                                                                    		}

				                                                                                                                                                    		// Becomes null if any link in the chain is null, and
				                                                                                                                                                    		// true only if at least one record has an
				                                                                                                                                                    		// IndicationTS other than DateTime.MinValue; null
				                                                                                                                                                    		// and false are treated the same below.
				                                                                                                                                                    		var indications = dto?.AWITestOrderResponse?.Test?.TestExecution?.WeighingIndicationRecords?.Any(x => x.IndicationTS != DateTime.MinValue);

				                                                                                                                                                    		if (context != null)
				                                                                                                                                                    		{
				                                                                                                                                                    			// Example: if every record still has
				                                                                                                                                                    			// DateTime.MinValue, indications is false, so the
				                                                                                                                                                    			// audit reason selection is skipped and the outcome
				                                                                                                                                                    			// becomes true whatever TestResultsCollected is.
				                                                                                                                                                    			context.SkipAuditReasonSelection = !indications.GetValueOrDefault();
				                                                                                                                                                    		}
				                                                                                                                                                    		// Example: if indications is true and
				                                                                                                                                                    		// TestResultsCollected is false, the outcome is
				                                                                                                                                                    		// false, so Restart later clears context.CanDismiss.
				                                                                                                                                                    		canDismissAuditReason.SetResult(TestResultsCollected || !indications.GetValueOrDefault());
				                                                                                                                                                    	}
				                                                                                                                                                    	finally
				                                                                                                                                                    	{
				                                                                                                                                                    		// A restart that failed or threw has set no outcome: None.
				                                                                                                                                                    		canDismissAuditReason.TrySetResult(Maybe<bool>.None);
				                                                                                                                                                    	}
				                                                                                                                                                    }, cancellationToken);
				}
				else
				{
					// Already confirmed indications are not fetched again; the outcome then
					// depends only on whether results were collected.
					canDismissAuditReason.SetResult(TestResultsCollected);
				}

				// Guards against leaving the task pending when the service call returns without
				// having invoked the callback.
				if (!callbackInvoked && !canDismissAuditReason.Task.IsCompleted)
				{
					canDismissAuditReason.SetResult(Maybe<bool>.None);
				}
			}

			// Manual entry has no test order to inspect, so the audit reason can always be
			// dismissed.
			if (!IsManualEntry)
			{
				FetchTestOrder();
			}
			else
			{
				canDismissAuditReason.SetResult(true);
			}

			// Without a context there are no flags to write, so the method returns without
			// awaiting the outcome and leaves CanBeRestarted unchanged.
			if (context == null)
			{
				return;
			}

			Maybe<bool> canDismiss = await canDismissAuditReason.Task.ConfigureAwait(false);

			if (canDismiss.HasNoValue)
			{
				context.Continue = false;
			}

			// GetValueOrDefault turns None into false, so a None outcome clears both Continue and
			// CanDismiss, while Some(false) clears only CanDismiss.
			if (!canDismiss.GetValueOrDefault())
			{
				context.CanDismiss = false;
			}

			// Continue may already be false, either from the caller or from a None outcome; in
			// that case the screen is not marked restartable.
			if (context.Continue && !CanBeRestarted.Value)
			{
				CanBeRestarted.SetValue(true);
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Only a disposing call detaches the observer, so a finalizer-path call does not touch the
		/// managed reference.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					DetachObserver();
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}

		#endregion

		#region IConveyorObserverable

		/// <summary>
		/// Holds a single observer: attaching again replaces the previous one, and null is
		/// rejected.
		/// </summary>
		public void AttachObserver(IConveyorObserver conveyorObserver)
		{
			_conveyorObserver = conveyorObserver ?? throw new ArgumentNullException(nameof(conveyorObserver));
		}

		public void DetachObserver()
		{
			_conveyorObserver = null;
		}

		#endregion
	}
}
