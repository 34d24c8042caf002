/*
 * Holds the static tests of one conveyor per range for one certificate stage and derives its
 * Status from the ranges. Each range's StatusChanged triggers EvaluateStatus, which aggregates all
 * range statuses. Only if the result differs from before does it raise StatusChanged and dispatch
 * a ConveyorStaticTestsStatusChangedEvent. The set of ranges is fixed at construction.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Application.Events.Tests.Static;
    using DDD.Core;
    using Shared.Enums;
    using SharedTypes;

    public class ConveyorStaticTests
    {
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        private readonly List<RangeStaticTests> _ranges;

        public ConveyorStaticTests(IAnyEventDispatcher domainEventDispatcher,
                                   ConveyorId conveyorId,
                                   CertificateStage stage,
                                   IEnumerable<RangeStaticTests> rangeStaticTests)
        {
            _domainEventDispatcher = domainEventDispatcher ??
                                     throw new ArgumentNullException(nameof(domainEventDispatcher));

            if (rangeStaticTests == null)
            {
                throw new ArgumentNullException(nameof(rangeStaticTests));
            }

            ConveyorId = conveyorId;
            Stage = stage;
            // Copied so later changes to the caller's sequence do not affect this conveyor.
            _ranges = new List<RangeStaticTests>(rangeStaticTests);

            if (_ranges.Any(x => x == null))
            {
                throw new ArgumentNullException(nameof(rangeStaticTests));
            }

            // Anonymous handlers cannot be detached, so they stay attached for the lifetime of the
            // ranges.
            _ranges.ForEach(x => x.StatusChanged += (sender, args) => { EvaluateStatus(); });

            RangesTests = new ReadOnlyCollection<RangeStaticTests>(_ranges);
            // Set explicitly to Pending rather than aggregated from the ranges, so the first
            // aggregation that differs from Pending raises the event.
            Status = TestStatus.Pending;
        }

        private void EvaluateStatus()
        {
            // The old value is kept so the event fires only when the aggregate differs.
            TestStatus status = Status;
            Status = _ranges.Select(x => x.Status).AggregateStatus();

            if (status != Status)
            {
                FireStatusChanged();
            }
        }

        public ReadOnlyCollection<RangeStaticTests> RangesTests { get; }
        public event EventHandler StatusChanged;
        public ConveyorId ConveyorId { get; }
        public TestStatus Status { get; private set; }

        public CertificateStage Stage { get; }

        private void FireStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
            _domainEventDispatcher.Dispatch(new ConveyorStaticTestsStatusChangedEvent
            {
                ConveyorId = ConveyorId,
                Stage = Stage,
                Status = Status
            });
        }
    }
}
