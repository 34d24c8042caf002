/*
 * A MediatR request holding a maximum capacity and a nominal gross weight, answered with a
 * whole-number percentage.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetPercentOfCapacity
{
    using MediatR;

    public class GetPercentOfCapacityQuery : IRequest<int>
    {
        public decimal MaxCapacity { get; set; }
        public decimal NominalGrossWeight { get; set; }
    }
}
