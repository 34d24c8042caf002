/*
 * Rounds a test load typed by the user, without storing anything, for a live preview. It applies
 * the rounding settings under "GENERAL-TestLoad", the same key the load and setup handlers use for
 * their zero default. The result is returned as an already completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityTestLoadQueryPreviewHandler : IRequestHandler<GetRepeatabilityTestLoadPreviewQuery, Result<RangedNumeric, IValidationState>>
    {
        private readonly IRoundingService _roundingService;

        public GetRepeatabilityTestLoadQueryPreviewHandler(IRoundingService roundingService)
        {
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

      
        public Task<Result<RangedNumeric, IValidationState>> Handle(GetRepeatabilityTestLoadPreviewQuery request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            // The rounded value is wrapped into the Result by ValidationStateBuilder.Pure; the
            // cancellation token is not consulted.
            return Task.FromResult(ValidationStateBuilder.Pure(_roundingService.RoundValue(request.TestLoad, "GENERAL-TestLoad")));
        }
    }
}
