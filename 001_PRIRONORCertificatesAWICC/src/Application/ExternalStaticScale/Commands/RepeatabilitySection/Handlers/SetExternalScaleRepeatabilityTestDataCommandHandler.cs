/*
 * Replaces the test load of the repeatability test held in the entity repository with one built
 * from the command's requested load, the weights used and the tare, then commits.
 * CreateTestLoadFromWeightSets receives those three values plus a literal false, and only
 * result.Value is passed to SetTestLoad. The initiate handler uses the same factory but passes
 * only a rounded load and leaves the rest at their defaults.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection.Handlers
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using MediatR;
	using DDD.Core.Infrastructure;
	using Repositories;
	using Shared.Domain.TestLoadData;
	using Shared.Repositories;
	using AWICC.Domain.TestsData.Static.Repeatability;

    public class SetExternalScaleRepeatabilityTestDataCommandHandler : AsyncRequestHandler<SetExternalScaleRepeatabilityTestDataCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly IEntityRepository<RepeatabilityTestModel> _testEntityRepository;

        public SetExternalScaleRepeatabilityTestDataCommandHandler(
            IUoWManager uowManager,
            ITestLoadFactory testLoadFactory,
            IEntityRepository<RepeatabilityTestModel> testEntityRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        }

        protected override async Task Handle(SetExternalScaleRepeatabilityTestDataCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();
            var test = await _testEntityRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);

            // request.TestLoad supplies both the load value and its UsedWeights, so a null
            // TestLoad throws here before the test is changed.
            var result = await _testLoadFactory.CreateTestLoadFromWeightSets(
                request.TestLoad.TestLoad,
                request.TestLoad.UsedWeights,
                request.Tare,
                false,
                cancellationToken).ConfigureAwait(true);
            await test.SetTestLoad(result.Value, cancellationToken).ConfigureAwait(true);
            // AcceptChanges is reached only after SetTestLoad completes.
            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
        }
    }
}
