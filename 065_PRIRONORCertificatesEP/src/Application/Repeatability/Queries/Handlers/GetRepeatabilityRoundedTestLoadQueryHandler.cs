/*
 * Answers the repeatability rounded test-load query by rounding the request's test load through
 * the rounding service and returning the result as an already completed task.
 */
using System;
using System.Threading;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
	using System.Threading.Tasks;
	using MediatR;

	public class GetRepeatabilityRoundedTestLoadQueryHandler: IRequestHandler<GetRepeatabilityRoundedTestLoadQuery, RangedNumeric>
	{
		private readonly IRoundingService _roundingService;

		public GetRepeatabilityRoundedTestLoadQueryHandler(IRoundingService roundingService)
		{
			_roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
		}

		public Task<RangedNumeric> Handle(GetRepeatabilityRoundedTestLoadQuery request, CancellationToken cancellationToken)
		{
			if(request is null) throw new ArgumentNullException(nameof(request));

			// The rule is chosen by the fixed key "GENERAL-TestLoad", so the key, not anything
			// else in the request, decides how the value is rounded.
			var roundedLoad = _roundingService.RoundValue(request.TestLoad, "GENERAL-TestLoad");
			// Nothing is awaited and the cancellation token is never read; Task.FromResult wraps
			// the synchronous result.
			return Task.FromResult(roundedLoad);
		}
	}
}
