/*
 * Decides whether a linearity or sensitivity test may be restarted and whether that option is
 * locked. After loading the stage's tests model, it checks the linearity test first and then the
 * sensitivity test. Each returns a lockable flag built from point sources, the finished flag and
 * confirmed readings. When neither test has the requested id, it throws a domain exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityTestRestartingStateQueryHandler : IRequestHandler<GetLinearityTestRestartingStateQuery, Result<TestCancellationStateResponse, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public GetLinearityTestRestartingStateQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }
        public async Task<Result<TestCancellationStateResponse, IValidationState>> Handle(GetLinearityTestRestartingStateQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var tests = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);
            if (tests.Linearity != null && tests.Linearity.TestId == request.TestId)
            {
                // This is true only when no point has source Import. A null points collection
                // gives false, while a null point value counts as not imported.
                var allTestPointsConfirmed = tests.Linearity.Points?.All(x => x.Value?.Source != TestSource.Import) ?? false;
                var newTestIsStartable = allTestPointsConfirmed && !tests.Linearity.IsFinished;

                // The flag is locked whenever a restart is not startable, and its value also needs
                // at least one confirmed reading. Example: three points, none imported, an
                // unfinished test and one confirmed reading give value true, unlocked. With one
                // imported point, the result is false, locked.
                return new TestCancellationStateResponse
                {
                    IsExecutable = new Lockable<bool>(newTestIsStartable && (tests.Linearity.Points?.Values.Any(x => x.Reading?.IsConfirmed == true) ?? false), !newTestIsStartable)
                };
            }

            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.TestId)
            {
                // A missing point counts as not imported here, so only an imported point or a
                // finished test locks the flag. A missing point or reading still leaves the value
                // false.
                var newTestIsStartable = tests.Sensitivity.Point?.Source != TestSource.Import && !tests.Sensitivity.IsFinished;

                return new TestCancellationStateResponse
                {
                    IsExecutable = new Lockable<bool>(newTestIsStartable && (tests.Sensitivity.Point?.Reading?.IsConfirmed == true), !newTestIsStartable)
                };
            }

            throw new DomainModelException($"There is no linearity or sensitivity test with id {request.TestId}");
        }
    }
}
