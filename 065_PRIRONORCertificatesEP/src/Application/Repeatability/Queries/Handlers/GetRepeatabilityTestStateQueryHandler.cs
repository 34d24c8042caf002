/*
 * Reports the progress state of one repeatability test, read from the tests model of its stage.
 * Finished wins over everything else. An unfinished imported test is Open, and any other
 * unfinished test is InProgress; for example, an unfinished manual test gives InProgress.
 */
using System;

using System.Threading;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;

using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityTestStateQueryHandler : IRequestHandler<GetRepeatabilityTestStateQuery, TestState>
    {
        private readonly ITestsRepository _testsRepository;

        public GetRepeatabilityTestStateQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }       

        public async Task<TestState> Handle(GetRepeatabilityTestStateQuery request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            var testsModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken).ConfigureAwait(false);
            var currentTest = testsModel.RepeatabilityTests[request.TestId];

            // The order of the checks matters: testing the source first would report finished
            // imported tests as Open.
            return currentTest.IsFinished ? TestState.Finished : currentTest.Point.Source == TestSource.Import ? TestState.Open : TestState.InProgress;
        }
    }
}
