/*
 * Reacts to a change in the external scale's readability by recomputing the statistics of the
 * temporary repeatability test. Within one unit of work, Handle loads the test, recalculates its
 * standard deviation and then its range, and commits. The notification's Readability value is not
 * read here.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.EventHandlers
{
    using Events;
    using DDD.Core.Infrastructure;
    using MediatR;
    using Shared.Repositories;
    using Domain.TestsData.Static.Repeatability;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class ExternalScaleReadabilityChangedNotificationHandler : INotificationHandler<ExternalScaleReadabilityChangedEvent>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        private readonly IEntityRepository<RepeatabilityTestModel> _testTemporaryRepository;


        public ExternalScaleReadabilityChangedNotificationHandler(IUoWManager uowManager, IMediator mediator, IEntityRepository<RepeatabilityTestModel> testTemporaryRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _testTemporaryRepository = testTemporaryRepository ?? throw new ArgumentNullException(nameof(testTemporaryRepository));
        }

        public async Task Handle(ExternalScaleReadabilityChangedEvent notification, CancellationToken cancellationToken)
        {
            using (var uow = _uowManager.CreateUnitOfWork())
            {
                var test = await _testTemporaryRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);
                // Both calculations run before AcceptChanges, so if either one throws, the commit
                // is never reached.
                await test.CalculateStandardDeviation(cancellationToken).ConfigureAwait(true);
                await test.CalculateRange(cancellationToken).ConfigureAwait(true);
                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
        }
    }
}
