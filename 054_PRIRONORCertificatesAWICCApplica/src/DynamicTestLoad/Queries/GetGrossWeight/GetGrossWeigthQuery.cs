/*
 * A MediatR request carrying nominal tare and net weights and the number of decimal places to
 * which their sum is rounded.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetGrossWeight
{
    using MediatR;

    public class GetGrossWeigthQuery : IRequest<decimal>
    {
        public decimal NominalTareWeight { get; set; }
        public decimal NominalNetWeight { get; set; }
        public int DecimalPlaces { get; set; }
    }
}
