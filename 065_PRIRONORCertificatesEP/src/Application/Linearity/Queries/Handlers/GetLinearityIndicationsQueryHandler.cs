/*
 * Answers a MediatR query for the readings of one test by loading the tests model for the stage in
 * the requested id and looking for the test with that exact id. A linearity test yields one
 * reading per point, while a sensitivity test, which has a single point, yields a one-item list.
 * If neither test matches, the query fails with a domain exception instead of returning an empty
 * list.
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
    public class GetLinearityIndicationsQueryHandler : IRequestHandler<GetLinearityIndicationsQuery, IReadOnlyCollection<LinearityTestReadingDto>>
    {
        private readonly ITestsRepository _testsRepository;

        public GetLinearityIndicationsQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<IReadOnlyCollection<LinearityTestReadingDto>> Handle(GetLinearityIndicationsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Only the stage part of the id picks which model is loaded; the full id is compared
            // below.
            var tests = await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken).ConfigureAwait(false);

            // Linearity is checked first, so if both tests carried the requested id, the linearity
            // readings would be returned.
            if (tests.Linearity != null && tests.Linearity.TestId == request.Id)
            {
                return tests.Linearity.Points.Values.Select(o => new LinearityTestReadingDto()
                {
                    ReadingId = o.Reading.ReadingId,
                    Value = o.Reading.Value
                }).ToList();
            }

            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.Id)
            {
                return new[]
                {
            new LinearityTestReadingDto()
            {
                ReadingId = tests.Sensitivity.Point.Reading.ReadingId,
                Value = tests.Sensitivity.Point.Reading.Value
            }
        }.ToList();
            }

            throw new DomainModelException($"There is no linearity or sensitivity with id {request.Id}");
        }
    }
}
