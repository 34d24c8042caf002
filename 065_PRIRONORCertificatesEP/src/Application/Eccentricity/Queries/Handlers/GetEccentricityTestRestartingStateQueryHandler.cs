/*
 * Decides whether an eccentricity test can be restarted by loading the tests model for the stage
 * carried in the test id and checking that its eccentricity test has the requested id. The answer
 * is a lockable flag: locked when the test point was imported or the test is finished, otherwise
 * true only if at least one reading is confirmed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityTestRestartingStateQueryHandler : IRequestHandler<GetEccentricityTestRestartingStateQuery, Result<TestCancellationStateResponse, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;
        
        public GetEccentricityTestRestartingStateQueryHandler(
                ITestsRepository testsRepository
            )
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<TestCancellationStateResponse, IValidationState>> Handle(GetEccentricityTestRestartingStateQuery request,
                CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var model = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken).ConfigureAwait(false);

            // A missing model or eccentricity yields null, which never equals the id, so absent
            // and mismatched tests both throw instead of returning a validation failure.
            if (model?.Eccentricity?.TestId != request.TestId)
            {
                throw new DDD.Core.Domain.Exceptions.DomainModelException($"There is no eccentricity test with id {request.TestId}");
            }

            bool isExecutable = model.Eccentricity.Point.Source != Shared.Enums.TestSource.Import && !model.Eccentricity.IsFinished;
            
            // With no readings, a null collection or no confirmed reading, the comparison with
            // true is false, giving an unlocked false flag.
            return new TestCancellationStateResponse
            {
                IsExecutable = new Shared.Types.Lockable<bool>(
                    (isExecutable && model.Eccentricity.Point.ReadingCollection?.Values.Any(x => model.Eccentricity.Point.ReadingCollection.IsConfirmed(x.ReadingId))  == true),
                    locked: !isExecutable)
            };
        }
    }
}
