/*
 * Rates transitions as good or needing adjustment; Good is 0, so unset values read Good.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum TransitionsCondition
    {
        Good,
        NeedsAdjusting
    }
}
