/*
 * Answers a rounded-article-mass query. The request is checked for null, then the injected math
 * service rounds the article mass against the finest d value with RoundingMode.Round. The number
 * of decimal digits is taken from the finest d value itself, so the returned value and its display
 * precision come from the same increment.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Domain.Services;
using static PRIRONOR.Certificates.Common.Utils.RoundingMath;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetRoundedArticleMass
{
    public class GetRoundedArticleMassQueryHandler : IRequestHandler<GetRoundedArticleMassQuery, RoundedArticleMassDto>
    {
        private readonly IMathService<decimal> _roundMathService;

        public GetRoundedArticleMassQueryHandler(IMathService<decimal> roundMathService)
        {
            _roundMathService = roundMathService;
        }

        public async Task<RoundedArticleMassDto> Handle(GetRoundedArticleMassQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Value and DecimalDigits are computed separately, and both take FinestDValue as
            // input, so changing how one is derived can leave the two out of step.
            var articleMassResultDto = new RoundedArticleMassDto()
            {
                Value = _roundMathService.RoundToReadability(request.ArticleMass, request.FinestDValue, RoundingMode.Round),
                DecimalDigits = request.FinestDValue.GetLastSignificantFractionalDigitPosition()
            };
            // All the work above is synchronous, so the finished DTO is wrapped in a completed
            // task to fit the handler signature.
            return await Task.FromResult(articleMassResultDto).ConfigureAwait(false);
        }
    }
}
