/*
 * Carries the raw article mass and the finest d value that a handler uses to round that mass.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetRoundedArticleMass
{
    public class GetRoundedArticleMassQuery: IRequest<RoundedArticleMassDto>
    {
        public decimal ArticleMass { get; set; }
        public decimal FinestDValue { get; set; }
    }
}
