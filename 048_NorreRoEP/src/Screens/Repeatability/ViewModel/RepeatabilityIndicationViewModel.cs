/*
 * Holds the indication of one repeatability reading, with the base class reading, previewing and
 * storing it through the query and command built here from the reading id. Initialize subscribes
 * two handlers, and neither runs before it is called. A reading-changed event for this exact id
 * pushes its indication into SetIndication. A test-separated event for the reading's old test
 * swaps Id for the reading with the same number in the new test. Any attempted edit of the
 * indication is refused unless the current test state reports setup mode.
 */
namespace NorreRo.EP.Screens.Repeatability.ViewModel
{
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
    using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MEvent = PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.RepeatabilityTestSeparatedEvent;
    using NorreRo.CommonUi.Services.Tests;
    using PRIRONOR.WPF.MVVM;
    using System.Linq;
    using ScreenElements;
    using Castle.Core.Logging;
    using NorreRo.Common.Application;
    using NorreRo.CommonUi.Screens.AuditabilityDialog;
    using NorreRo.CommonUi.Services;
    using NorreRo.Engine.Services;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.Translations;

    /// <summary>
    /// View model for the indication of a single repeatability test reading.
    /// </summary>
    public class RepeatabilityIndicationViewModel : EpBaseIndicationViewModel<AuditableRepeatabilityTestReadingCandidate, RepeatabilityTestReadingCandidate>
    {
        /// <summary>
        /// Asked again on every attempted edit, so each check sees the test state as it is at that
        /// moment.
        /// </summary>
        private readonly ITestViewModelStateFactory _testViewModelStateFactory;

        /// <summary>
        /// One repeatability reading: read, previewed and stored through the repeatability reading
        /// requests of its id (the execution screen points them at the new test when a test is
        /// separated).
        /// </summary>
        public RepeatabilityIndicationViewModel(
            ILogger logger,
            IDataValidator<AuditableRepeatabilityTestReadingCandidate> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            ITestViewModelStateFactory testViewModelStateFactory,
            Translation translation,
            RangedNumeric indication,
            MassUnitOfMeasure uom,
            TestReadingId id)
            : base(logger, dataValidator, courier, subscriptionManager, visualizationService, auditabilityDialogFactory, directConnectionService, indication, uom, id,
                new GetRepeatabilityReadingQuery { ReadingId = id },
                new GetRepeatabilityReadingPreviewQuery<RepeatabilityTestReadingCandidate> { Reading = new RepeatabilityTestReadingCandidate { ReadingId = id } },
                new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate> { Reading = new AuditableRepeatabilityTestReadingCandidate { ReadingId = id } },
                translation)
        {
            _testViewModelStateFactory = testViewModelStateFactory ?? throw new ArgumentNullException(nameof(testViewModelStateFactory));
        }

        private Task OnTestSeparated(MEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Readings that belong to other tests keep their id and ignore the event.
            if (Id.PointId.TestId != data.OldTestId)
            {
                return Task.CompletedTask;
            }

            // Single throws if the new test's point has no reading with this number, or more than
            // one. For example, reading number 3 of the old test becomes the reading with
            // ReadingNo 3 under the new test's point.
            Id = data.Test.Point.Readings.Single(r => r.ReadingId.ReadingNo == Id.ReadingNo).ReadingId;
            return Task.CompletedTask;
        }

        private Task OnTestReadingChanged(RepeatabilityTestReadingChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // The whole id must match. After a separation Id already names the new test, so change
            // events for the new test's reading are the ones that match.
            if (data.ReadingId == Id)
            {
                SetIndication(data.Indication, false);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Both handlers are registered with this instance as subscriber.
        /// </summary>
        public override Task Initialize(CancellationToken cancellationToken)
        {
            SubscriptionManager.Subscribe<RepeatabilityTestReadingChangedEvent>(this, OnTestReadingChanged);
            SubscriptionManager.Subscribe<MEvent>(this, OnTestSeparated);

            return Task.CompletedTask;
        }

        protected override Task<bool> OnIndicationBeforeChange(BeforeChangeEventArgs<decimal?> e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // A null state counts as not in setup, so the edit is refused.
            var testState = _testViewModelStateFactory.GeTestViewModelState();
            var setupState = testState?.GetSetupState() ?? false;
            if (!setupState)
            {
                // The change is cancelled on the event args and false is returned, and the base
                // check is skipped.
                e.CancelChange = true;
                return Task.FromResult(false);
            }

            // Only in setup mode does the base class decide whether the change goes ahead.
            return base.OnIndicationBeforeChange(e);
        }
    }
}
