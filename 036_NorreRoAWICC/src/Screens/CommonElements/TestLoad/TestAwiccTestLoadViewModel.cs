/*
 * Rounds test loads through a mediator query that is specific to the conveyor. It reads the
 * progress-screen workflow state once in the constructor, so each rounding request carries the
 * test type and the current test's conveyor number. If the query fails, the unrounded input is
 * kept.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using Castle.Core.Logging;

using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.TestLoadLookup;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetRoundedTestLoadValue;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;

using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;

using NorreRo.Engine.Integration;

namespace NorreRo.AWICC.Screens.CommonElements.TestLoad
{
	public class TestAwiccTestLoadViewModel : AwiccTestLoadViewModel
	{
		#region Protected Properties

		/// <summary>
		/// Fetched once from the workflow state hook in the constructor; only the conveyor number
		/// in TestId is used here.
		/// </summary>
		protected ProgressScreenSubWorkflowState State { get; private set; }

		#endregion

		#region Constructors

		public TestAwiccTestLoadViewModel(AwiccTestLoadValidationTranslations translations, ILogger logger, IDataValidator<LoadCandidate> dataValidator,
		                                  ITestLoadLookupDialogService visualizationService,
		                                  IWeightSelectionService weightSelectionProvider,
		                                  IWeightUnitConversion weightUnitConversion,
		                                  ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory,
		                                  IAnyEventSubscriptionManager eventSubscriptionManager,
		                                  IPrecisionProvider precisionProvider, IWorkflowStateHook workflowStateHook, IRequestCourier courier) :
			base(translations, logger, dataValidator, visualizationService, weightSelectionProvider, weightUnitConversion, lookupWorkspaceFactory, eventSubscriptionManager, precisionProvider, courier)
		{
			// The base constructor has already run when this check throws.
			if (workflowStateHook == null)
			{
				throw new ArgumentNullException(nameof(workflowStateHook));
			}

			State = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Sends the load, TestType and conveyor number as one query. On success the rounded value
		/// replaces load; on failure Tap does nothing and the input is returned unchanged. For
		/// example, a failed query for 12.347 returns 12.347.
		/// </summary>
		protected override async Task<decimal?> GetRoundedLoad(decimal? load, CancellationToken cancellationToken)
		{
			(await RequestCourier.Send(new GetRoundedTestLoadValueQuery(load, TestType, State.TestId.ConveyorNumber), cancellationToken).ConfigureAwait(false))
				.Tap(rounded =>
				     {
					     load = rounded;
				     });

			return load;
		}

		#endregion
	}
}
