/*
 * Marks one eccentricity reading as confirmed. The handler loads the tests model for the stage
 * carried in the reading's id chain (reading, then point, then test, then stage). It then asks the
 * eccentricity point's reading collection to confirm the reading with that id and reports success
 * with an empty validation state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class ConfirmEccentricityReadingCommandHandler : IRequestHandler<ConfirmEccentricityTestReadingCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public ConfirmEccentricityReadingCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(ConfirmEccentricityTestReadingCommand request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The stage is the only key the repository needs, and that stage must already hold an
            // eccentricity test because its Point is dereferenced without a check.
            var testModel = await _testsRepository.GetTestsModel(request.Reading.ReadingId.PointId.TestId.Stage, cancellationToken)
                                                  .ConfigureAwait(false);

            var reading = testModel.Eccentricity.Point.ReadingCollection.FirstOrDefault(x => x.Key == request.Reading.ReadingId);

            testModel.Eccentricity.Point.ReadingCollection.Confirm(request.Reading.ReadingId);

            return ValidationStateBuilder.Pure();
        }
    }
}
