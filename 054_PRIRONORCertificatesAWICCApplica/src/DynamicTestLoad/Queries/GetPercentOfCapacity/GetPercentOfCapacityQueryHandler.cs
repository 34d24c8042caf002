/*
 * Turns a gross weight and a maximum capacity into an integer percentage. The ratio is rounded to
 * two places by the injected math service, then scaled by 100. The result is capped at
 * int.MaxValue before being converted to int.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetPercentOfCapacity
{
    using MediatR;
    using NorreRo.Common.Domain.Services;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using static PRIRONOR.Certificates.Common.Utils.RoundingMath;

    public class GetPercentOfCapacityQueryHandler : IRequestHandler<GetPercentOfCapacityQuery, int>
    {
        private readonly IMathService<decimal> _roundMathService;

        public GetPercentOfCapacityQueryHandler(IMathService<decimal> roundMathService)
        {
            _roundMathService = roundMathService ?? throw new ArgumentNullException(nameof(roundMathService));
        }

        public Task<int> Handle(GetPercentOfCapacityQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // The ratio is rounded before scaling. For example, 333 over 1000 gives 0.333, which
            // becomes 0.33 and then 33. A MaxCapacity of zero makes the decimal division throw
            // DivideByZeroException.
            var result = _roundMathService.Round(request.NominalGrossWeight / request.MaxCapacity, 2) * 100;

            // Without this cap, a huge gross weight against a tiny capacity would make
            // Convert.ToInt32 throw OverflowException.
            result = result > int.MaxValue ? int.MaxValue : result;

            return Task.FromResult(Convert.ToInt32(result));
        }
    }
}
