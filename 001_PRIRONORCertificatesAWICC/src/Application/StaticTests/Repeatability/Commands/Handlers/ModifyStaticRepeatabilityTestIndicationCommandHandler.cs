/*
 * Changes the order number and value of one indication in a staged static repeatability test. The
 * test is fetched by request.TestId from the keyed entity repository, and the indication is looked
 * up in it by request.Id. Both fields are overwritten in place, then the unit of work accepts the
 * change. Unlike the add handler, no event dispatcher is created or suppressed here.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands.Handlers
{
    public class ModifyStaticRepeatabilityTestIndicationCommandHandler : AsyncRequestHandler<ModifyStaticRepeatabilityTestIndicationCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> _testEntityRepository;

        public ModifyStaticRepeatabilityTestIndicationCommandHandler(IUoWManager uowManager, IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> testEntityRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        }

        protected override async Task Handle(ModifyStaticRepeatabilityTestIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();
            var entity = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);
            // The indication returned by GetIndicationById is used directly, with no existence
            // check before its fields are changed.
            var indication = await entity.GetIndicationById(request.Id).ConfigureAwait(true);
            // The order number is set before the value, the same order the add handler uses.
            // SetIndication again receives the test id.
            indication.OrderNo = request.OrderNo;
            await indication.SetIndication(request.Indication, request.TestId, cancellationToken).ConfigureAwait(true);
            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
        }
    }
}
