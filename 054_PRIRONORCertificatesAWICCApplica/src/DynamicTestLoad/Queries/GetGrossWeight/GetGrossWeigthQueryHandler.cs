/*
 * Answers GetGrossWeigthQuery by adding the nominal net and tare weights through the injected
 * decimal math service. The sum is rounded to the request's decimal places with the away-from-zero
 * mode. The work is synchronous, and the value is returned in a task that has already completed.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetGrossWeight
{
    using MediatR;
    using NorreRo.Common.Domain.Services;
    using PRIRONOR.Certificates.Common.Utils;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using static PRIRONOR.Certificates.Common.Utils.RoundingMath;

    public class GetGrossWeigthQueryHandler : IRequestHandler<GetGrossWeigthQuery, decimal>
    {
        private readonly IMathService<decimal> _roundMathService;

        public GetGrossWeigthQueryHandler(IMathService<decimal> roundMathService)
        {
            _roundMathService = roundMathService ?? throw new ArgumentNullException(nameof(roundMathService));
        }

        public async Task<decimal> Handle(GetGrossWeigthQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // Net weight goes first and tare second. Task.FromResult is already complete, so
            // awaiting it adds no real asynchrony. RoundingMode comes from the statically imported
            // RoundingMath type.
            return await Task.FromResult(_roundMathService.Sum(request.NominalNetWeight, request.NominalTareWeight, request.DecimalPlaces, RoundingMode.AwayFromZero)).ConfigureAwait(false);
        }
    }
}
