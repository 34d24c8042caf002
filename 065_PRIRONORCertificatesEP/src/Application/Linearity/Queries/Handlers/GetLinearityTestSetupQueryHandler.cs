/*
 * Reports how many points a linearity or sensitivity test has and the allowed range for that
 * count. A linearity test returns its point count with fixed bounds of 2 to 10, locked once the
 * test is finished or any point has source AsFound or Import. A sensitivity test always reports
 * one locked point with both bounds at 1. Other ids raise a domain exception.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Repositories;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityTestSetupQueryHandler : IRequestHandler<GetLinearityTestSetupQuery, LinearityTestSetupResponse>
    {
        private readonly ITestsRepository _testsRepository;

        public GetLinearityTestSetupQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<LinearityTestSetupResponse> Handle(GetLinearityTestSetupQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var tests = await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken).ConfigureAwait(false);

            if (tests.Linearity != null && tests.Linearity.TestId == request.Id)
            {
                var linearity = tests.Linearity;

                var pointSourceOverriten = linearity.Points.Values.Any(pt => pt.Source == Shared.Enums.TestSource.AsFound);
                var pointAdded = linearity.Points.Values.Any(pt => pt.Source == Shared.Enums.TestSource.Import);
                // Example: an unfinished linearity test with four points, one of them Import,
                // returns 4 locked. With all points from other sources, it returns 4 unlocked, so
                // the count can be changed.
                var locked = linearity.IsFinished || pointSourceOverriten || pointAdded;
                return new LinearityTestSetupResponse
                {
                    NumberOfPoints = new Lockable<uint>((uint)tests.Linearity.Points.Count, locked),
                    MaxNumberOfPoints = 10,
                    MinNumberOfPoints = 2
                };
            }

            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.Id)
            {
                return new LinearityTestSetupResponse
                {
                    NumberOfPoints = new Lockable<uint>(1, true),
                    MaxNumberOfPoints = 1,
                    MinNumberOfPoints = 1
                };
            }

            throw new DomainModelException($"There is no linearity or sensitivity with id {request.Id}");
        }
    }
}
