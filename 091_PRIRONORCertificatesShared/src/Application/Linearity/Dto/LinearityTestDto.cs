/*
 * Linearity test data: the lookup fields plus the array of its test points.
 */
namespace PRIRONOR.Certificates.Shared.Application.Linearity.Dto
{
    using PRIRONOR.Certificates.Shared.Types;

    public record LinearityTestDto: LinearityTestLookupDto 
    {
        public LinearityTestPointDto[] Points { get; init; }
    }
}
