/*
 * Creates one repeatability indication for the external scale test held in the entity repository,
 * adds it to that test and commits through a unit of work. Events are suppressed on the dispatcher
 * from CreateEventDispatcher while the indication is built, set and added. The finally block
 * switches them back on even if a step throws. The indication gets the rounding service created
 * for the "ROUNDING-EXTERNALSCALE" rule, and its value is set against the test's TestId.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection.Handlers
{
    public class AddExternalScaleRepeatabilityTestIndicationCommandHandler : AsyncRequestHandler<AddExternalScaleRepeatabilityTestIndicationCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly IRepeatabilityTestFactory _repeatabilityTestFactory;
        private readonly IEntityRepository<RepeatabilityTestModel> _testTemporaryRepository;
        private readonly IRepeatabilityRoundingServiceFactory _repeatabilityRoundingServiceFactory;

        public AddExternalScaleRepeatabilityTestIndicationCommandHandler(
            IUoWManager uowManager,
            IAnyEventDispatcherFactory domainEventDispatcherFactory,
            IRepeatabilityTestFactory repeatabilityTestFactory,
            IEntityRepository<RepeatabilityTestModel> testTemporaryRepository, 
            IRepeatabilityRoundingServiceFactory repeatabilityRoundingServiceFactory)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _domainEventDispatcherFactory = domainEventDispatcherFactory ?? throw new ArgumentNullException(nameof(domainEventDispatcherFactory));
            _repeatabilityTestFactory = repeatabilityTestFactory ?? throw new ArgumentNullException(nameof(repeatabilityTestFactory));
            _testTemporaryRepository = testTemporaryRepository ?? throw new ArgumentNullException(nameof(testTemporaryRepository));
            _repeatabilityRoundingServiceFactory = repeatabilityRoundingServiceFactory ?? throw new ArgumentNullException(nameof(repeatabilityRoundingServiceFactory));
        }

        protected override async Task Handle(
            AddExternalScaleRepeatabilityTestIndicationCommand request,
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();

            var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            // Set before the indication is created because this dispatcher is passed into
            // CreateRepeatabilityIndication, so the indication already holds a suppressing
            // dispatcher when SetIndication runs.
            dispatcher.SuppressEvents = true;
            try
            {
                var test = await _testTemporaryRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);

                // The indication is built from request.Id and given the same external-scale
                // rounding rule used when the test is created in the initiate handler.
                var indication = _repeatabilityTestFactory.CreateRepeatabilityIndication(
                    request.Id,
                    dispatcher,
                    _repeatabilityRoundingServiceFactory.CreateService("ROUNDING-EXTERNALSCALE"));
                indication.OrderNo = request.OrderNo;
                // The value is set with the test's TestId before the indication is attached, and
                // the order number is assigned first.
                await indication.SetIndication(request.Indication, test.TestId, cancellationToken).ConfigureAwait(true);

                await test.AddIndication(indication).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
            finally
            {
                // Runs after AcceptChanges or after an exception. The unit of work is disposed
                // afterwards, when Handle returns, because its using declaration spans the whole
                // method.
                dispatcher.SuppressEvents = false;
            }
        }
    }
}
