/*
 * Answers a MediatR query for the per-point results of one test, using the same lookup as the
 * readings query: load the tests model for the id's stage, then match the id against the linearity
 * test before the sensitivity test. Each point maps to its id, deviation, tolerance and result. A
 * linearity test gives one entry per point, in the order its point collection enumerates them, and
 * a sensitivity test gives a single entry.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityResultsQueryHandler : IRequestHandler<GetLinearityResultsQuery, IReadOnlyCollection<LinearityResultsResponse>>
    {
        private readonly ITestsRepository _testsRepository;

        public GetLinearityResultsQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<IReadOnlyCollection<LinearityResultsResponse>> Handle(GetLinearityResultsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var tests = await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken).ConfigureAwait(false);

            if (tests.Linearity != null && tests.Linearity.TestId == request.Id)
            {
                return tests.Linearity.Points.Values
            .Select(x => new LinearityResultsResponse()
            {
                PointId = x.PointId,
                Deviation = x.Deviation,
                Tolerance = x.Tolerance,
                Result = x.Result
            })
            .ToList();
            }

            // Reached only when the linearity test is absent or has a different id; the
            // sensitivity test's single point becomes a one-element list.
            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.Id)
            {
                return new[]
    {
            new LinearityResultsResponse()
            {
                PointId = tests.Sensitivity.Point.PointId,
                Deviation = tests.Sensitivity.Point.Deviation,
                Tolerance = tests.Sensitivity.Point.Tolerance,
                Result = tests.Sensitivity.Point.Result
            }
        }.ToList();
            }

            // An id that matches neither test, including a stage where both tests are null, ends
            // in this exception rather than an empty collection.
            throw new DomainModelException($"There is no linearity or sensitivity with id {request.Id}");
        }
    }
}
