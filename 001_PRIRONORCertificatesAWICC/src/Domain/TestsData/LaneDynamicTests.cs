/*
 * Groups the conveyor dynamic tests of one lane and stage, indexed by ConveyorId, and aggregates
 * their statuses into the lane Status. A conveyor's StatusChanged triggers EvaluateStatus. When
 * the aggregate changes, the lane raises its own StatusChanged, which DynamicTests listens to, and
 * dispatches a LaneDynamicTestsStatusChanged event.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Application.Events.Tests.DynamicTest;
    using DDD.Core;
    using Exceptions;
    using Shared.Enums;
    using Shared.Types;
    using SharedTypes;

    public class LaneDynamicTests
    {
        private readonly IAnyEventDispatcher _domainEventDispatcher;

        public LaneDynamicTests(IAnyEventDispatcher domainEventDispatcher,
                                int laneNo,
                                CertificateStage stage,
                                IEnumerable<ConveyorDynamicTests> conveyorDynamicTests)
        {
            _domainEventDispatcher = domainEventDispatcher ??
                                     throw new ArgumentNullException(nameof(domainEventDispatcher));

            if (conveyorDynamicTests == null)
            {
                throw new ArgumentNullException(nameof(conveyorDynamicTests));
            }

            // Materialized once so the null check, the subscriptions and the index all see the
            // same conveyors.
            var conveyorDynamicTestsList = conveyorDynamicTests.ToList();

            if (conveyorDynamicTestsList.Any(x => x == null))
            {
                throw new ArgumentNullException(nameof(conveyorDynamicTests));
            }

            conveyorDynamicTestsList.ForEach(x => x.StatusChanged +=
                                                      (sender,
                                                       args) => { EvaluateStatus(); });

            // Two conveyors with the same ConveyorId make ToDictionary throw ArgumentException;
            // the lambda builds a ConveyorNotFoundValidationException for a given conveyor id.
            ConveyorsTests = new EntitiesIndex<ConveyorId, ConveyorDynamicTests>(
                conveyorDynamicTestsList.ToDictionary(x => x.ConveyorId),
                conveyorId => throw new ConveyorNotFoundValidationException(conveyorId));

            LaneNo = laneNo;
            Stage = stage;
        }

        /// <summary>
        /// Status keeps its default until the first conveyor change, because nothing aggregates it
        /// at construction.
        /// </summary>
        private void EvaluateStatus()
        {
            TestStatus status = ConveyorsTests.Select(x => x.Status).AggregateStatus();

            if (status == Status)
            {
                return;
            }

            // Assigned before notifying, so listeners that read Status see the new value.
            Status = status;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            _domainEventDispatcher.Dispatch(new LaneDynamicTestsStatusChanged
            {
                LaneNo = LaneNo,
                Stage = Stage,
                Status = status
            });
        }

        public int LaneNo { get; }
        public CertificateStage Stage { get; }

        public TestStatus Status { get; private set; }

        public event EventHandler StatusChanged;

        public IEntityCollection<ConveyorId, ConveyorDynamicTests> ConveyorsTests { get; }
    }
}
