/*
 * Input describing a dimension unit; IncrementDecrementValue can be set only from within this
 * assembly, the others by anyone.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates
{
    public class DimensionUnitOfMeasureCandidate
    {
        public int DecimalPlaces { get; set; }
        public string Name { get; set; }

        public string DisplayName { get; set; }
        public decimal IncrementDecrementValue { get; internal set; }
    }
}
