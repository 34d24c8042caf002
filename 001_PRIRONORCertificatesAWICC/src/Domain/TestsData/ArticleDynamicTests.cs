/*
 * Tracks the dynamic tests of one article on a conveyor for one certificate stage, combining
 * repeatability and eccentricity completion into a Status. Each finished or skipped call records
 * its part and re-derives Status. When Status actually changes, the local StatusChanged event
 * fires first, then an ArticleDynamicTestsStatusChanged domain event carries the conveyor,
 * article, stage and new status.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
    using System;
    using Application.Events.Tests.DynamicTest;
    using DDD.Core;
    using Shared.Enums;
    using SharedTypes;

    public class ArticleDynamicTests
    {
        private readonly IAnyEventDispatcher _domainEventDispatcher;

        private TestStatus _status;

        /// <summary>
        /// Only ever set to true, never back.
        /// </summary>
        private bool _repeatabilityFinished;
        /// <summary>
        /// Set to Done or Skipped by the public calls; until then it holds its default value.
        /// </summary>
        private TestStatus _eccentricityStatus;

        public ArticleDynamicTests(
            IAnyEventDispatcher domainEventDispatcher,
            ConveyorId conveyorId,
            Guid articleId, 
            CertificateStage stage)
        {
            _domainEventDispatcher = domainEventDispatcher ??
                                     throw new ArgumentNullException(nameof(domainEventDispatcher));
            ConveyorId = conveyorId;
            ArticleId = articleId;
            Stage = stage;
        }

        public event EventHandler StatusChanged;

        public ConveyorId ConveyorId { get; }

        public Guid ArticleId { get; }

        public CertificateStage Stage { get; }

        public TestStatus Status
        {
            get => _status;
            // Assigning an equal value does nothing, so repeated calls raise no duplicate events.
            private set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;

                FireStatusChanged();
            }
        }

        public void DynamicRepeatabilityFinished()
        {
            _repeatabilityFinished = true;
            CheckStatus();
        }

        public void DynamicEccentricityFinished()
        {
            _eccentricityStatus = TestStatus.Done;
            CheckStatus();
        }

        public void DynamicEccentricitySkipped()
        {
            _eccentricityStatus = TestStatus.Skipped;
            CheckStatus();
        }

        private void CheckStatus()
        {
            // Repeatability gates the result, and the order of calls does not matter: eccentricity
            // skipped and then repeatability finished yields Done on the second call.
            if (!_repeatabilityFinished)
            {
                Status = TestStatus.Pending;
                return;
            }

            // Skipped counts the same as Done here; only a Pending eccentricity holds the article
            // back.
            if (_eccentricityStatus != TestStatus.Pending)
            {
                Status = TestStatus.Done;
                return;
            }

            Status = TestStatus.Pending;
        }

        private void FireStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
            _domainEventDispatcher.Dispatch(new ArticleDynamicTestsStatusChanged
            {
                ConveyorId = ConveyorId,
                ArticleId = ArticleId,
                Stage = Stage,
                Status = Status
            });
        }
    }
}
