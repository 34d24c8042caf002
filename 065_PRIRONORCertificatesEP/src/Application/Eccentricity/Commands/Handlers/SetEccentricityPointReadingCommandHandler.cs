/*
 * Stores a new value for one eccentricity reading. The handler resolves the stage from the reading
 * id chain and loads that stage's tests model. It hands the reading id, numeric value, range id,
 * source and reason to the point's reading collection, which performs the update. It then returns
 * success with an empty validation state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class SetEccentricityPointReadingCommandHandler : IRequestHandler<SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate>, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public SetEccentricityPointReadingCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate> request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testModel = await _testsRepository.GetTestsModel(request.Reading.ReadingId.PointId.TestId.Stage, cancellationToken)
                                                  .ConfigureAwait(false);

            var reading = testModel.Eccentricity.Point.ReadingCollection.FirstOrDefault(x => x.Key == request.Reading.ReadingId);

            // UpdateValue receives the reading id, not a reading object, so locating the reading
            // is left to the collection.
            var eccentricityReadingCollection = testModel.Eccentricity.Point.ReadingCollection;

            // The value is passed as a decimal through an explicit conversion. The range it was
            // taken in travels as a separate argument, together with the audit source and reason.
            eccentricityReadingCollection.UpdateValue(request.Reading.ReadingId, (decimal)request.Reading.Value,
                                                                                   request.Reading.Value?.RangeId,
                                                                                   request.Reading.Source,
                                                                                   request.Reading.Reason);

            return ValidationStateBuilder.Pure();
        }
    }
}
