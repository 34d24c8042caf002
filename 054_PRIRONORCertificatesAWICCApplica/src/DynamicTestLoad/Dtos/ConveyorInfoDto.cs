/*
 * Pairs a conveyor number with its maximum capacity, a non-nullable decimal that defaults to zero.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos
{
    public class ConveyorInfoDto
    {
        public int Number { get; set; }
        public decimal MaxCapacity { get; set; }
    }
}
