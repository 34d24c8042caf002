/*
 * Answers a preview query by handing the candidate reading to the tests repository and returning
 * the value it computes, which may be null, wrapped with ValidationStateBuilder.Pure. The handler
 * does no lookup among stored readings itself.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityReadingQueryPreviewHandler : IRequestHandler<GetEccentricityReadingPreviewQuery<EccentricityTestReadingCandidate>, Result<RangedNumeric?, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;
        public GetEccentricityReadingQueryPreviewHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetEccentricityReadingPreviewQuery<EccentricityTestReadingCandidate> request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // Only the candidate reading is passed on. No test id or stage is read from the
            // request here, so which model the preview is computed against is left to the
            // repository.
            RangedNumeric? previewValue = await _testsRepository.PreviewTestReading(request.Reading, cancellationToken)
                .ConfigureAwait(false);
            return ValidationStateBuilder.Pure(previewValue);
        }
    }
}
