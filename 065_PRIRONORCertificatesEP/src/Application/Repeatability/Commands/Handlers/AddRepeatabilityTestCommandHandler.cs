/*
 * Loads the tests model for the requested stage and asks its repeatability test collection to
 * create one additional test. Nothing is returned, so failures surface only as exceptions.
 */
namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using MediatR;

    using PRIRONOR.Certificates.EP.Repositories;

    public class AddRepeatabilityTestCommandHandler : AsyncRequestHandler<AddRepeatabilityTestCommand>
    {
        private readonly ITestsRepository _testsRepository;

        public AddRepeatabilityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        protected override async Task Handle(AddRepeatabilityTestCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testsModel = await _testsRepository.GetTestsModel(request.Stage, cancellationToken).ConfigureAwait(false);
            // The stage alone selects the model; no existing test id is needed because the
            // collection creates the new test.
            await testsModel.RepeatabilityTests.CreateAdditionalTest(cancellationToken).ConfigureAwait(false);
        }
    }
}
