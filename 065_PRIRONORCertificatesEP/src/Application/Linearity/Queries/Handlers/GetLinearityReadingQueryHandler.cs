/*
 * Returns the stored reading of one test point, checking the stage's linearity test first and then
 * its sensitivity test. The reading id carries a point id and a test id, and the test id's stage
 * selects the tests model. A test id that matches neither test raises DomainModelException instead
 * of returning a validation state. So does a linearity point id that is missing from the points
 * map.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain.Services.Linearity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityReadingQueryHandler:IRequestHandler<GetLinearityReadingQuery,Result<RangedNumeric?,IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public GetLinearityReadingQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }
        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetLinearityReadingQuery request,
            CancellationToken cancellationToken)
        {
            _=request?? throw new ArgumentNullException(nameof(request));
            var testModel = await _testsRepository.GetTestsModel(request.ReadingId.PointId.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // Both tests hang off the same model, and the test id decides which one owns the
            // point.
            if (testModel.Linearity != null && testModel.Linearity.TestId==request.ReadingId.PointId.TestId)
            {
                if (!testModel.Linearity.Points.TryGetValue(request.ReadingId.PointId, out var point))
                    throw new DomainModelException($"There is no linearity test point with id {request.ReadingId.PointId}");
                // A null point gives a null value, which still converts to a successful result.
                return point?.Reading.Value;
            }

            if (testModel.Sensitivity!=null && testModel.Sensitivity.TestId==request.ReadingId.PointId.TestId)
            {
                // Only the test id is compared for sensitivity; the point part of the id is not
                // checked against the single sensitivity point.
                return testModel.Sensitivity.Point?.Reading.Value;
            }
            
            throw new DomainModelException($"There is no linearity or sensitivity test with id {request.ReadingId.PointId.TestId}");
        }
    }
}
