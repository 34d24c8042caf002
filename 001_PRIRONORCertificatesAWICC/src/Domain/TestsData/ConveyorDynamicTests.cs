/*
 * Groups the per-article dynamic tests of one conveyor and stage and keeps a Status aggregated
 * from their statuses. It subscribes to every article's StatusChanged and recomputes through
 * AggregateStatus. On a real change it raises its own StatusChanged, which the owning lane listens
 * to, then dispatches a ConveyorDynamicTestsStatusChangedEvent. Articles can be added or removed
 * by id, and each such change also re-aggregates.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Application.Events.Tests.DynamicTest;
    using DDD.Core;
    using Shared.Enums;
    using SharedTypes;

    public class ConveyorDynamicTests
    {
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        /// <summary>
        /// Owned copy of the input; ArticleDynamicTests wraps this same list, so additions and
        /// removals show through it.
        /// </summary>
        private readonly List<ArticleDynamicTests> _articleDynamicTests;

        public ConveyorDynamicTests(IAnyEventDispatcher domainEventDispatcher,
                                    ConveyorId conveyorId,
                                    CertificateStage stage,
                                    IEnumerable<ArticleDynamicTests> articleDynamicTests)
        {
            _domainEventDispatcher = domainEventDispatcher ??
                                     throw new ArgumentNullException(nameof(domainEventDispatcher));

            if (articleDynamicTests == null)
            {
                throw new ArgumentNullException(nameof(articleDynamicTests));
            }

            ConveyorId = conveyorId;
            Stage = stage;
            _articleDynamicTests = articleDynamicTests.ToList();

            // Checked on the copy, after the caller's sequence has been enumerated once.
            if (_articleDynamicTests.Any(x => x == null))
            {
                throw new ArgumentNullException(nameof(articleDynamicTests));
            }

            ArticleDynamicTests = new ReadOnlyCollection<ArticleDynamicTests>(_articleDynamicTests);

            // Status is not computed here; it keeps its default until the first article change,
            // add or remove.
            _articleDynamicTests.ForEach(x => x.StatusChanged += OnArticleTestStatusChanged);
        }

        /// <summary>
        /// Also called directly by AddArticleTest and RemoveArticleTest with this as sender; the
        /// sender is not used.
        /// </summary>
        private void OnArticleTestStatusChanged(object sender, EventArgs e)
        {
            TestStatus status = ArticleDynamicTests.Select(x => x.Status).AggregateStatus();

            if (Status == status)
            {
                return;
            }

            Status = status;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            _domainEventDispatcher.Dispatch(new ConveyorDynamicTestsStatusChangedEvent
            {
                ConveyorId = ConveyorId,
                Stage = Stage,
                Status = Status
            });
        }

        public event EventHandler StatusChanged;

        public ReadOnlyCollection<ArticleDynamicTests> ArticleDynamicTests { get; }
        public ConveyorId ConveyorId { get; }
        public CertificateStage Stage { get; }

        public TestStatus Status { get; private set; }

        public void AddArticleTest(Guid articleId)
        {
            // Article ids are unique within a conveyor, so adding an existing id is a no-op.
            var test = _articleDynamicTests.FirstOrDefault(x => x.ArticleId == articleId);
            if (test != null)
            {
                return;
            }

            // The new article starts with its default status and shares this conveyor's
            // dispatcher, id and stage.
            test = new ArticleDynamicTests(_domainEventDispatcher, ConveyorId, articleId, Stage);
            test.StatusChanged += OnArticleTestStatusChanged;
            _articleDynamicTests.Add(test);
            // Re-aggregates at once, because the new article's status can change the conveyor
            // status.
            OnArticleTestStatusChanged(this, EventArgs.Empty);
        }

        public void RemoveArticleTest(Guid articleId)
        {
            var test = _articleDynamicTests.FirstOrDefault(x => x.ArticleId == articleId);

            if (test == null)
            {
                return;
            }

            // Unsubscribed before removal so the detached article can no longer change this
            // conveyor's Status.
            test.StatusChanged -= OnArticleTestStatusChanged;
            _articleDynamicTests.Remove(test);
            OnArticleTestStatusChanged(this, EventArgs.Empty);
        }
    }
}
