/*
 * Tracks the static-test status of every conveyor in one lane for one certificate stage. The
 * constructor indexes the conveyor tests by ConveyorId and subscribes to each one's StatusChanged.
 * Every conveyor notification recomputes the lane Status with AggregateStatus. Only a real change
 * raises the lane's own StatusChanged and dispatches its domain events, so parents such as
 * StaticTests can listen to lanes the same way. Status keeps its default value until the first
 * conveyor reports a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;
using JetBrains.Annotations;
using PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static;
using PRIRONOR.Certificates.AWICC.Domain.Exceptions;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
	public class LaneStaticTests
	{
		private readonly IAnyEventDispatcher _domainEventDispatcher;

		public LaneStaticTests([NotNull] IAnyEventDispatcher domainEventDispatcher, int laneNo, CertificateStage stage,
							   [NotNull] IEnumerable<ConveyorStaticTests> conveyorStaticTests)
		{
			_domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
			if (conveyorStaticTests == null)
				throw new ArgumentNullException(nameof(conveyorStaticTests));

			// The input is copied once so the null check, the index and the event subscriptions
			// all use the same instances; the factory passes a lazy Select that would build new
			// objects on each enumeration.
			List<ConveyorStaticTests> staticTests = new List<ConveyorStaticTests>(conveyorStaticTests);
			if (staticTests.Any(x => x == null))
				throw new ArgumentNullException(nameof(conveyorStaticTests));

			// ToDictionary throws on a duplicate ConveyorId; the lambda supplied for unknown ids
			// throws ConveyorNotFoundValidationException.
			ConveyorsTests = new EntitiesIndex<ConveyorId, ConveyorStaticTests>(
					staticTests.ToDictionary(x => x.ConveyorId),
					conveyorId => throw new ConveyorNotFoundValidationException(conveyorId));

			staticTests
					.ForEach(x =>
							 x.StatusChanged += (sender, args) => EvaluateStatus());
			LaneNo = laneNo;
			Stage = stage;
		}

		public event EventHandler StatusChanged;

		public TestStatus Status { get; private set; }

		public CertificateStage Stage { get; }

		public int LaneNo { get; }

		public IEntityCollection<ConveyorId, ConveyorStaticTests> ConveyorsTests { get; }

		private void EvaluateStatus()
		{
			var oldStatus = Status;
			Status = ConveyorsTests.Select(x => x.Status)
								   .AggregateStatus();
			if (oldStatus != Status)
				FireStatusChanged();
		}

		private void FireStatusChanged()
		{
			StatusChanged?.Invoke(this, EventArgs.Empty);

			_domainEventDispatcher.Dispatch(new LaneStaticTestsStatusChangedEvent
			{
					LaneNo = LaneNo, 
					Stage = Stage, 
					Status = Status
			});

			// FireStatusChanged runs only on a change, so the finished event is dispatched when
			// the lane moves into Done, not again while it stays Done.
			if (Status == TestStatus.Done)
				_domainEventDispatcher.Dispatch(new StaticTestsFinishedForLaneEvent
				{
						LaneNo = LaneNo, 
						Stage = Stage
				});
		}
	}
}
