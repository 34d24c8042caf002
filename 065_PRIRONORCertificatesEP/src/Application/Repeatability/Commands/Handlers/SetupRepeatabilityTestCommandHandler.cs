/*
 * Creates a repeatability test from its stored setup. The handler loads the tests model for the
 * requested stage and checks that a setup with the matching id exists. Only then does it ask the
 * model's repeatability tests to build the test from that setup. It returns no value, so any
 * failure comes out as an exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers
{
    public class SetupRepeatabilityTestCommandHandler : AsyncRequestHandler<SetupRepeatabilityTestCommand>
    {
        private readonly ITestsRepository _testsRepository;

        public SetupRepeatabilityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        protected override async Task Handle(SetupRepeatabilityTestCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));
            var testsModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // Only the inner Id is matched, because the model was already chosen by the stage.
            var repeatabilityTestSetupInfo =
                testsModel.RepeatabilityTestSetup.FirstOrDefault(x => x.Id == request.TestId.Id);
            // A missing setup throws ArgumentException here, so CreateTestFromSetup is reached
            // only for an id that has a setup entry.
            if (repeatabilityTestSetupInfo == null)
                throw new ArgumentException($"Repeatability test setup with id {request.TestId.Id} was not found");

            await testsModel.RepeatabilityTests.CreateTestFromSetup(request.TestId.Id, cancellationToken).ConfigureAwait(false);
        }
    }
}
