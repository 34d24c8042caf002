/*
 * Error opinion stating that NISTF weight sets are not allowed for an EP report.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class NistfWeithSetsDisallowedOpinion : Opinion
    {
        public NistfWeithSetsDisallowedOpinion() : base(OpinionSeverity.Error, "NISTF weight sets are disallowed for EP Report")
        {
        }
    }
}
