/*
 * Answers the results query for a repeatability test by loading the tests model for the stage
 * encoded in the TestId. It then copies the test point's computed values into the response. The
 * state is derived from whether the test is finished and from the point's source. The handler
 * reads the model only and changes nothing.
 */
using MediatR;

using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

using System;
using System.Threading;
using System.Threading.Tasks;



namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetCurrentRepeatabilityTestResultsQueryHandler : IRequestHandler<GetRepeatabilityTestResultsQuery, RepeatabilityTestResultsResponse>
    {
        private readonly ITestsRepository _testsRepository;

        public GetCurrentRepeatabilityTestResultsQueryHandler(ITestsRepository testsRepository)
        {
            // The dependency is checked once at construction, so Handle can use the repository
            // without a null check.
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<RepeatabilityTestResultsResponse> Handle(GetRepeatabilityTestResultsQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            else
            {
                // The TestId carries its own stage, and that stage picks which stage's tests model
                // is loaded.
                var model = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken).ConfigureAwait(false);
                // The indexer is used here rather than TryGetValue, so an unknown id gets no
                // DomainModelException of the kind the reading handler throws.
                var test = model.RepeatabilityTests[request.TestId];

                // State is derived: Finished when the test is finished, else Pending while the
                // point has no source (TestSource.Manual), else InProgress.
                return new RepeatabilityTestResultsResponse
                {
                    TestId = test.TestId,
                    Assessment = test.Point.Assessment,
                    MeanValue = test.Point.Mean,
                    MinimumWeight = test.Point.MinimumWeight,
                    Requirement = test.Point.Requirement,
                    Result = test.Point.Result,
                    StandardDeviation = test.Point.StandardDeviation,
                    FortyOneDApplied = test.Point.IsRule41dApplied,
                    State = test.IsFinished ? TestState.Finished : test.Point.Source == TestSource.Manual ? TestState.Open : TestState.InProgress
                };
            }
        }
    }
}
