/*
 * Returns the stored value of one repeatability reading. The handler walks from the ReadingId to
 * its point and then to its test. It uses that test's stage to load the tests model. It then looks
 * up the test and the reading in turn. A missing test or reading throws rather than coming back as
 * a failed Result.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Types;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityReadingQueryHandler : IRequestHandler<GetRepeatabilityReadingQuery, Result<RangedNumeric?, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public GetRepeatabilityReadingQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetRepeatabilityReadingQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The stage comes from ReadingId.PointId.TestId, three levels up from the reading.
            var model = await _testsRepository.GetTestsModel(request.ReadingId.PointId.TestId.Stage, cancellationToken).ConfigureAwait(false);
            if (!model.RepeatabilityTests.TryGetValue(request.ReadingId.PointId.TestId, out var test))
            {
                // An unknown test id is reported as an exception, not as a validation failure in
                // the Result.
                throw new DomainModelException($"There is no repeatability test with id {request.ReadingId.PointId.TestId}");
            }
            if (!test.Point.Readings.TryGetValue(request.ReadingId, out var reading))
            {
                throw new DomainModelException($"There is no repeatability test reading with id {request.ReadingId}");
            }
            // The value converts implicitly to a successful Result. A reading stored as null
            // yields success with a null value, not an error.
            return reading?.Value;
        }
    }
}
