/*
 * Recommended service: Repair 0, Replace 1, or Na 2.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum ServiceRecommendation { Repair, Replace, Na }
}
