/*
 * Answers a query for one stored eccentricity reading. It loads the tests model for the stage
 * carried inside the reading id and looks the reading up in the eccentricity point's reading
 * collection. A found reading gives its value, which may be null, as the result. An id missing
 * from the collection throws a domain exception rather than returning a failed result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityReadingQueryHandler : IRequestHandler<GetEccentricityReadingQuery, Result<RangedNumeric?, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;
        public GetEccentricityReadingQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetEccentricityReadingQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // The stage is reached through the reading id's point id and test id, so the model
            // searched is the one for the stage the reading belongs to.
            var model = await _testsRepository
                .GetTestsModel(request.ReadingId.PointId.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);
            if (!model.Eccentricity.Point.ReadingCollection.TryGetValue(request.ReadingId, out var reading))
            {
                throw new DomainModelException($"There is no eccentricity test reading with id {request.ReadingId}");
            }
            // The value converts implicitly into a successful result.
            return reading.Value;
        }
    }
}
