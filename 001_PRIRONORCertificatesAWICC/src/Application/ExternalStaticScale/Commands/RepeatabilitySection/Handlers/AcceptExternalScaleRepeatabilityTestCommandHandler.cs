/*
 * Accepts the repeatability test being edited by attaching it to the external scale and persisting
 * the result. Handle opens a unit of work and reads the single temporary scale and the single
 * temporary test from their entity repositories. It passes the test to the scale through
 * SetRepeatabilityTest, commits, and only after that clears both temporary entries. Because
 * clearing comes after the commit, a failure in SetRepeatabilityTest or AcceptChanges leaves the
 * temporary scale and test in place.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection.Handlers
{
    using Commands;
    using Domain.TestsData.Static;
    using Domain.TestsData.Static.Repeatability;
    using DDD.Core.Infrastructure;
    using MediatR;
    using Repositories;
    using Shared.Repositories;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class AcceptExternalScaleRepeatabilityTestCommandHandler : AsyncRequestHandler<AcceptExternalScaleRepeatabilityTestCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        /// <summary>
        /// Temporary store of the external scale being edited; Handle reads it and, after the
        /// commit, removes it.
        /// </summary>
        private readonly IEntityRepository<ExternalScaleModel> _scaleTemporaryRepository;
        /// <summary>
        /// Temporary store of the test being edited; it is read once and cleared after the commit.
        /// </summary>
        private readonly IEntityRepository<RepeatabilityTestModel> _testTemporaryRepository;
        private readonly IStaticTestsRepository _staticTestsRepository;


        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException naming
        /// that argument.
        /// </summary>
        public AcceptExternalScaleRepeatabilityTestCommandHandler(IUoWManager uowManager, IMediator mediator, IEntityRepository<ExternalScaleModel> scaleTemporaryRepository, IEntityRepository<RepeatabilityTestModel> testTemporaryRepository, IStaticTestsRepository staticTestsRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _scaleTemporaryRepository = scaleTemporaryRepository ?? throw new ArgumentNullException(nameof(scaleTemporaryRepository));
            _testTemporaryRepository = testTemporaryRepository ?? throw new ArgumentNullException(nameof(testTemporaryRepository));
            _staticTestsRepository = staticTestsRepository ?? throw new ArgumentNullException(nameof(staticTestsRepository));
        }


        /// <summary>
        /// The request has no fields, so everything this method acts on comes from the two
        /// temporary repositories.
        /// </summary>
        protected override async Task Handle(AcceptExternalScaleRepeatabilityTestCommand request, CancellationToken cancellationToken)
        {
            using (var uow = _uowManager.CreateUnitOfWork())
            {
                //10: Retrieve the scale
                var scale = await _scaleTemporaryRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);
                //20: Retrieve the test 
                var test = await _testTemporaryRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);
                //30: Set the test in the external scale
                await scale.SetRepeatabilityTest(test, cancellationToken).ConfigureAwait(true);

                //35: Accept the changes
                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);

                //40: Remove both the temporary scale and test
                await _scaleTemporaryRepository.RemoveFromRepository(cancellationToken).ConfigureAwait(true);
                // The scale entry is cleared before the test entry, so if the first removal
                // throws, the test entry remains.
                await _testTemporaryRepository.RemoveFromRepository(cancellationToken).ConfigureAwait(true);
            }
        }
    }
}
