/*
 * Reports whether the eccentricity test is finished or open after loading the tests model for the
 * stage in the query's test id. The full test id must equal the model's eccentricity test id. A
 * mismatch throws a domain exception instead of returning a state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityTestStateQueryHandler : IRequestHandler<GetEccentricityTestStateQuery, TestState>
    {
        private readonly ITestsRepository _testsRepository;
        public GetEccentricityTestStateQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<TestState> Handle(GetEccentricityTestStateQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            var tests = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);
            // The stage alone picks the model, so this check rejects an id whose stage matches but
            // which still differs from the stored eccentricity test id.
            if (tests.Eccentricity.TestId != request.TestId)
            {
                throw new DomainModelException($"Incorrect Eccentricity test id {request.TestId}");
            }
            var model = tests.Eccentricity;
            // An unfinished test, new or set up from a stored setup, is open for its readings.
            return model.IsFinished ? TestState.Finished : TestState.Open;
        }
    }
}
