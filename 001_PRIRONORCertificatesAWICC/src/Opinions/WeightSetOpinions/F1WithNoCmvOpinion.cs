/*
 * Error-severity opinion with the fixed message "F1 with no CMV detected" and no extra data.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Opinions.WeightSetOpinions
{
    public class F1WithNoCmvOpinion : Opinion
    {
        public F1WithNoCmvOpinion() : base(OpinionSeverity.Error, "F1 with no CMV detected")
        {
        }
    }
}
