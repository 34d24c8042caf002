/*
 * Holds a rounded mass together with the count of decimal digits to show it with.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetRoundedArticleMass
{
    public class RoundedArticleMassDto
    {
        public decimal Value { get; set; }
        public int DecimalDigits { get; set; }
    }
}
