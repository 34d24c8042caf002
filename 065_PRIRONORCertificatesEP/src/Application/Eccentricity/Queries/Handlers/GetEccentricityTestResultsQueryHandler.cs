/*
 * Builds the eccentricity results view for a stage: the test id, the tolerance, the result and the
 * largest deviation among the readings, all read from the loaded eccentricity model. It also
 * derives a test state from the finished flag and the point's source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityTestResultsQueryHandler : IRequestHandler<GetEccentricityTestResultsQuery, EccentricityTestResultsResponse>
    {
        private readonly ITestsRepository _testsRepository;
        public GetEccentricityTestResultsQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<EccentricityTestResultsResponse> Handle(GetEccentricityTestResultsQuery request,
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            var eccentricityTestsModel = (await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                .ConfigureAwait(false))
                .Eccentricity;
            // State is chosen in order. A finished test is Finished whatever its source. Otherwise
            // a Manual point is Open and any other source gives InProgress, so an unfinished point
            // imported from calibrations reports InProgress.
            return new EccentricityTestResultsResponse
            {
                TestId = eccentricityTestsModel.TestId,
                Tolerance = eccentricityTestsModel.Point.Tolerance,
                Result = eccentricityTestsModel.Point.Result,
                MaximumDeviation = eccentricityTestsModel.Point.ReadingCollection.MaxDeviation,
                State = eccentricityTestsModel.IsFinished ? TestState.Finished : eccentricityTestsModel.Point.Source == TestSource.Manual ? TestState.Open : TestState.InProgress
            };
        }
    }
}
