/*
 * Previews how a linearity test load will be rounded. The requested load goes through the rounding
 * service under the linearity test-load rule key and comes back as a RangedNumeric carrying its
 * limits and step sizes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityRoundedTestLoadQueryHandler:IRequestHandler<GetLinearityTestLoadPreviewQuery,Result<RangedNumeric,IValidationState>>
    {
        private readonly IRoundingService _roundingService;

        public GetLinearityRoundedTestLoadQueryHandler(IRoundingService roundingService)
        {
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public Task<Result<RangedNumeric, IValidationState>> Handle(GetLinearityTestLoadPreviewQuery request, CancellationToken cancellationToken)
        {
            _=request?? throw new ArgumentNullException(nameof(request));
            // Rounding here is synchronous, so the result is wrapped in a completed task instead
            // of the method being async, and it is always returned as success.
            return Task.FromResult(ValidationStateBuilder.Pure(_roundingService.RoundValue(request.TestLoad,"LINEARITY-TestLoad")));
        }
    }
}
