/*
 * Rounds the test load sent in a preview query through the rounding service under the
 * ECCENTRICITY-TestLoad key and returns the rounded ranged value as a result. The work is
 * synchronous, so the answer is handed back as an already completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityRoundedTestLoadQueryHandler : IRequestHandler<GetEccentricityTestLoadPreviewQuery, Result<RangedNumeric, IValidationState>>
    {
        private readonly IRoundingService _roundingService;
        public GetEccentricityRoundedTestLoadQueryHandler(IRoundingService roundingService)
        {
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public Task<Result<RangedNumeric, IValidationState>> Handle(GetEccentricityTestLoadPreviewQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // The setup handler uses this same key when it builds a default zero load, so both
            // paths round by one rule. Changing the key here alone would make them differ.
            RangedNumeric rounded = _roundingService.RoundValue(request.TestLoad, "ECCENTRICITY-TestLoad");
            return Task.FromResult(ValidationStateBuilder.Pure(rounded));
        }
    }
}
