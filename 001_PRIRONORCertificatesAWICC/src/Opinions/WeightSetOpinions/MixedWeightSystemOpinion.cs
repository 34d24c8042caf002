/*
 * Error-severity opinion that carries only the fixed message saying mixed weight systems are not
 * allowed.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Opinions.WeightSetOpinions
{
    public class MixedWeightSystemOpinion : Opinion
    {
        public MixedWeightSystemOpinion() : base(OpinionSeverity.Error, "Mixed weight systems are not allowed")
        {

        }
    }
}
