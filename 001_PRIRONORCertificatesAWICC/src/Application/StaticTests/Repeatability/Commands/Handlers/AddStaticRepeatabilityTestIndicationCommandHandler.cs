/*
 * Adds one indication to a staged static repeatability test. The indication is built through the
 * factory with the rounding service named ROUNDING-STATICTEST, and its order number and value are
 * set. It is then appended to the test fetched by request.TestId from the keyed entity repository,
 * and the unit of work accepts the change. Events are suppressed on a freshly created dispatcher
 * for the whole operation. The suppression is lifted in a finally block even when a step throws.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands.Handlers
{
    public class AddStaticRepeatabilityTestIndicationCommandHandler : AsyncRequestHandler<AddStaticRepeatabilityTestIndicationCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly IRepeatabilityTestFactory _repeatabilityTestFactory;
        private readonly IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> _testEntityRepository;
        private readonly IRepeatabilityRoundingServiceFactory _repeatabilityRoundingServiceFactory;

        public AddStaticRepeatabilityTestIndicationCommandHandler(IUoWManager uowManager, IAnyEventDispatcherFactory domainEventDispatcherFactory, IRepeatabilityTestFactory repeatabilityTestFactory, IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> testEntityRepository, IRepeatabilityRoundingServiceFactory repeatabilityRoundingServiceFactory)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _domainEventDispatcherFactory = domainEventDispatcherFactory ?? throw new ArgumentNullException(nameof(domainEventDispatcherFactory));
            _repeatabilityTestFactory = repeatabilityTestFactory ?? throw new ArgumentNullException(nameof(repeatabilityTestFactory));
            _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
            _repeatabilityRoundingServiceFactory = repeatabilityRoundingServiceFactory ?? throw new ArgumentNullException(nameof(repeatabilityRoundingServiceFactory));
        }

        protected override async Task Handle(AddStaticRepeatabilityTestIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();
            var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            // Suppression is switched on before any domain object is created, so the flag is
            // already set when the dispatcher is handed to the indication factory.
            dispatcher.SuppressEvents = true;
            try
            {
                // The rounding service is requested by the same rule name the initiate handler
                // uses for new tests. request.Id becomes the indication's id.
                var indication = _repeatabilityTestFactory.CreateRepeatabilityIndication(request.Id, dispatcher, _repeatabilityRoundingServiceFactory.CreateService("ROUNDING-STATICTEST"));
                // The indication is fully set up, order number first and then its value with the
                // test id, before the staged test is fetched. A failure in SetIndication therefore
                // happens before the staged test is loaded or changed.
                indication.OrderNo = request.OrderNo;
                await indication.SetIndication(request.Indication, request.TestId, cancellationToken).ConfigureAwait(true);

                var entity = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);
                // AddIndication is awaited before AcceptChanges, so the new indication is already
                // part of the test when the unit of work accepts changes.
                await entity.AddIndication(indication).ConfigureAwait(true);
                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
            finally
            {
                // Resetting in finally keeps the dispatcher from staying suppressed after an
                // exception. The unit of work, declared earlier, is disposed after this when the
                // using scope ends.
                dispatcher.SuppressEvents = false;
            }
        }
    }
}
