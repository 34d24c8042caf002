/*
 * Handles a preview of a repeatability reading candidate. It passes the candidate to the tests
 * repository's PreviewTestReading and wraps the value that comes back in a Result through
 * ValidationStateBuilder.Pure. The handler does no lookup or checking of its own. Whatever the
 * preview computes, or any exception it throws, comes from the repository.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Types;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityReadingQueryPreviewHandler : IRequestHandler<GetRepeatabilityReadingPreviewQuery<RepeatabilityTestReadingCandidate>, Result<RangedNumeric?, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public GetRepeatabilityReadingQueryPreviewHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetRepeatabilityReadingPreviewQuery<RepeatabilityTestReadingCandidate> request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            var result = await _testsRepository.PreviewTestReading(request.Reading, cancellationToken).ConfigureAwait(false);
            // The request's validation state is not inspected here. The result is returned through
            // Pure without any check by this handler.
            return ValidationStateBuilder.Pure(result);
        }
    }
}
