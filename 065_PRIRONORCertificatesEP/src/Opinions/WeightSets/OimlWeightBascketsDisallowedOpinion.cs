/*
 * Error opinion stating that OIML weight baskets are not allowed for an EP report.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class OimlWeightBascketsDisallowedOpinion : Opinion
    {
        public OimlWeightBascketsDisallowedOpinion() : base(OpinionSeverity.Error, "OIML weight baskets are disallowed for EP Report")
        {
        }
    }
}
