/*
 * Wraps a single AWITestOrderResponseDto in one named property.
 */
namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC
{
    public class TestOrderDto
    {
        public AWITestOrderResponseDto AWITestOrderResponse { get; set; }
    }
}
