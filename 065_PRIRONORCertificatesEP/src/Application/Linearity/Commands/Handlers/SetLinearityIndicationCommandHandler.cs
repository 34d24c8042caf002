/*
 * Records a new indication for one test point: the reading value, its range, the source and the
 * reason. The stage's tests model is loaded first. A linearity point is looked up by point id
 * among the linearity test's points, while the sensitivity test must match on both its test id and
 * its single point's id. The matched reading receives the value together with the point's current
 * tare, so a tare set earlier on the point goes along with this reading. An unmatched id throws a
 * DomainModelException.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    public class SetLinearityIndicationCommandHandler:
        IRequestHandler<SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public SetLinearityIndicationCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate> request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var tests = await _testsRepository
                .GetTestsModel(request.Reading.ReadingId.PointId.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);

            // Matched on the point's own test id, so the linearity test must be the one that holds
            // this point.
            if (tests.Linearity != null && tests.Linearity.TestId == request.Reading.ReadingId.PointId.TestId)
            {
                var point = tests.Linearity.Points[request.Reading.ReadingId.PointId];
                var reading = point.Reading;

                // The null-forgiving operator takes Value as present. Value is cast to decimal for
                // the reading, while its RangeId is passed separately.
                reading.UpdateValue(
                    (decimal)request.Reading.Value!.Value,
                    request.Reading.Value!.Value.RangeId,
                    point.Tare, 
                    request.Reading.Source, 
                    request.Reading.Reason);
            }
            else
            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.Reading.ReadingId.PointId.TestId && tests.Sensitivity.Point.PointId == request.Reading.ReadingId.PointId)
            {
                // Performs the same update as the linearity branch, applied to the sensitivity
                // test's only point.
                var point = tests.Sensitivity.Point;
                var reading = point.Reading;

                reading.UpdateValue(
                    (decimal)request.Reading.Value!.Value,
                    request.Reading.Value!.Value.RangeId,
                    point.Tare, 
                    request.Reading.Source, 
                    request.Reading.Reason);
            }
            else
            {
                throw new DomainModelException($"Couldn't find test with Id {request.Reading.ReadingId}");
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
