/*
 * Maps a linearity or sensitivity test to a TestState for the requested test id. After loading the
 * stage's tests model, it checks the linearity test first and then the sensitivity test. Each
 * returns Finished, Locked or InProgress, and an id that matches neither raises a domain
 * exception.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityTestStateQueryHandler : IRequestHandler<GetLinearityTestStateQuery, TestState>
    {
        private readonly ITestsRepository _testsRepository;

        public GetLinearityTestStateQueryHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<TestState> Handle(GetLinearityTestStateQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var tests = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);

            if (tests.Linearity?.TestId == request.TestId)
            {
                var linearity = tests.Linearity;

                // Finished is checked before point sources, so a finished test with imported
                // points still reports Finished rather than Locked.
                if (linearity.IsFinished)
                    return TestState.Finished;

                // One imported point is enough to report the whole linearity test as Locked.
                // AsFound points do not lock it here, unlike in the setup queries.
                var pointSourceIsOverril = linearity.Points.Values.Any(p => p.Source==TestSource.Import);

                if (pointSourceIsOverril)
                    return TestState.Locked;

                return TestState.InProgress;
            }

            if (tests.Sensitivity?.TestId == request.TestId)
            {
                var sensitivity = tests.Sensitivity;

                if (sensitivity.IsFinished)
                    return TestState.Finished;

                // The single sensitivity point decides the lock the same way one imported point
                // does for a linearity test.
                if (sensitivity.Point.Source == TestSource.Import)
                    return TestState.Locked;

                return TestState.InProgress;
            }

            throw new DomainModelException($"Incorrect Linearity/Sensitivity test id {request.TestId}");
        }
    }
}
