/*
 * Answers the readings range query with fixed bounds for the count of repeatability readings. The
 * request is never read, so every request gets the same answer.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityReadingsRangeQueryHandler : IRequestHandler<GetRepeatabilityReadingsRangeQuery, Result<RangeResponse<uint>, IValidationState>>
    {
        public Task<Result<RangeResponse<uint>, IValidationState>> Handle(GetRepeatabilityReadingsRangeQuery request, CancellationToken cancellationToken)
        {
            // Minimum and Maximum are both 10, so the allowed count is exactly ten readings.
            return Task.FromResult(ValidationStateBuilder.Pure(new RangeResponse<uint>
            {
                Minimum = 10,
                Maximum = 10
            }));
        }
    }
}
