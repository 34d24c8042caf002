/*
 * Answers a preview query for a linearity point reading candidate. It passes the candidate to the
 * tests repository's preview method and returns the repository's value, possibly null, as a
 * successful result. The handler itself changes no model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityReadingQueryPreviewHandler:IRequestHandler<GetLinearityReadingPreviewQuery<LinearityTestPointReadingCandidate>,Result<RangedNumeric?,IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public GetLinearityReadingQueryPreviewHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository?? throw new ArgumentNullException(nameof(testsRepository));
        }
        
        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetLinearityReadingPreviewQuery<LinearityTestPointReadingCandidate> request, CancellationToken cancellationToken)
        {
            _=request?? throw new ArgumentNullException(nameof(request));
            // The handler adds no validation of its own, so any failure can only surface as an
            // exception from the repository call.
            return ValidationStateBuilder.Pure(
                await _testsRepository
                    .PreviewTestReading(request.Reading, cancellationToken).ConfigureAwait(false));
        }
    }
}
