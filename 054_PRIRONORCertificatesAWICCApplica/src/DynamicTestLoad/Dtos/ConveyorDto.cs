/*
 * Pairs a conveyor number with a flag that marks it as a sum scale.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos
{
    public class ConveyorDto
    {
        public int Number { get; set; }
        public bool SumScale { get; set; }
    }
}
