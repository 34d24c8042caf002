/*
 * Weight systems a set belongs to. Metric is the zero default.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    public enum WeightSystem
    {
        Metric, Avoirdupois,

        LIML,

        OIML
    }
}
