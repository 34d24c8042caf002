/*
 * Top of the dynamic-test tree: indexes as-found and as-left lane tests by lane number, keeps an
 * aggregated status for each stage, and separately tracks whether every known article has been
 * calibrated. Lane status changes flow up through EvaluateAsFound or EvaluateAsLeft. A change of
 * either aggregate raises StatusChanged and dispatches one DynamicTestsStatusChanged event
 * carrying both statuses. Article calibration is driven by calls to ArticleCreated,
 * ArticleCalibrated and ArticleRemoved.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Application.Events.Tests.DynamicTest;
    using DDD.Core;
    using Exceptions;
    using Shared.Types;
    using SharedTypes;

    public class DynamicTests
    {
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        /// <summary>
        /// Maps each article id to whether its dynamic-test load has been calibrated; the value
        /// stays false until ArticleCalibrated is called for that id.
        /// </summary>
        private readonly Dictionary<Guid, bool> _dynamicTestLoadCalibrationStatuses = new Dictionary<Guid, bool>();

        public DynamicTests(
            IAnyEventDispatcher domainEventDispatcher,
            IEnumerable<LaneDynamicTests> asFoundTests,
            IEnumerable<LaneDynamicTests> asLeftTests)
        {
            _domainEventDispatcher = domainEventDispatcher ??
                                     throw new ArgumentNullException(nameof(domainEventDispatcher));

            var asFoundTestsList = asFoundTests.ToList();

            // Handlers are attached before the index exists, but they run only on later status
            // changes, when AsFound is already set.
            asFoundTestsList.ForEach(x => x.StatusChanged += (sender, args) => { EvaluateAsFound(); });

            // ToDictionary throws ArgumentException if two lanes share a LaneNo; the lambda builds
            // a LaneNotFoundValidationException for a given lane number.
            AsFound = new EntitiesIndex<int, LaneDynamicTests>(
                asFoundTestsList.ToDictionary(x => x.LaneNo),
                laneNo => throw new LaneNotFoundValidationException(laneNo));

            var asLeftTestsList = asLeftTests.ToList();

            asLeftTestsList.ForEach(x => x.StatusChanged += (sender, args) => { EvaluateAsLeft(); });

            AsLeft = new EntitiesIndex<int, LaneDynamicTests>(
                asLeftTestsList.ToDictionary(x => x.LaneNo),
                laneNo => throw new LaneNotFoundValidationException(laneNo));
        }

        /// <summary>
        /// Both stage statuses start at their default and change only when a lane raises
        /// StatusChanged.
        /// </summary>
        private void EvaluateAsLeft()
        {
            var status = AsLeft.Select(x => x.Status).AggregateStatus();

            if (status == AsLeftTestsStatus)
            {
                return;
            }

            AsLeftTestsStatus = status;
            FireStatusChanged();
        }

        private void EvaluateAsFound()
        {
            var status = AsFound.Select(x => x.Status).AggregateStatus();

            if (status == AsFoundTestsStatus)
            {
                return;
            }

            AsFoundTestsStatus = status;
            FireStatusChanged();
        }

        public IEntityCollection<int, LaneDynamicTests> AsFound { get; }
        public IEntityCollection<int, LaneDynamicTests> AsLeft { get; }

        public TestStatus AsFoundTestsStatus { get; private set; }
        public TestStatus AsLeftTestsStatus { get; private set; }

        public event EventHandler StatusChanged;

        public bool DynamicArticlesCalibrated { get; private set; }

        /// <summary>
        /// Unknown ids start being tracked as uncalibrated. Ids already tracked are reset to uncalibrated.
        /// </summary>
        public void ArticleCreated(Guid articleId)
        {
            // Neither branch recomputes DynamicArticlesCalibrated or raises events.
            if (!_dynamicTestLoadCalibrationStatuses.ContainsKey(articleId))
            {
                _dynamicTestLoadCalibrationStatuses.Add(articleId, false);
                return;
            }

            _dynamicTestLoadCalibrationStatuses[articleId] = false;
        }

        public void ArticleCalibrated(Guid articleId)
        {
            // Ids never created are ignored, so calibrating an unknown article changes nothing.
            if (!_dynamicTestLoadCalibrationStatuses.ContainsKey(articleId))
            {
                return;
            }

            _dynamicTestLoadCalibrationStatuses[articleId] = true;
            // Example: with A and B tracked as false, calibrating A gives All false, which equals
            // the current flag, so nothing is raised; calibrating B then gives true, the flag
            // flips and both notifications go out.
            bool calibrated = _dynamicTestLoadCalibrationStatuses.Values.All(x => x);

            if (DynamicArticlesCalibrated == calibrated)
            {
                return;
            }

            // Notifications follow any change of the flag, in either direction.
            DynamicArticlesCalibrated = calibrated;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            _domainEventDispatcher.Dispatch(new ArticlesCalibrationFinishedEvent());
        }

        private void FireStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
            _domainEventDispatcher.Dispatch(
                new DynamicTestsStatusChanged
                {
                    AsFoundDynamicTestsStatus = AsFoundTestsStatus,
                    AsLeftDynamicTestsStatus = AsLeftTestsStatus
                });
        }

        /// <summary>
        /// Unknown ids are ignored; removing a known id does not recompute
        /// DynamicArticlesCalibrated.
        /// </summary>
        public void ArticleRemoved(Guid articleId)
        {
            if (!_dynamicTestLoadCalibrationStatuses.ContainsKey(articleId))
            {
                return;
            }

            _dynamicTestLoadCalibrationStatuses.Remove(articleId);
        }
    }
}
