/*
 * Error-severity opinion without parameters, stating that mixed weight systems are not allowed.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Opinions.WeightsetOpinions;

public class MixedWeightSystemOpinion : Opinion
{
    public MixedWeightSystemOpinion()
        : base(OpinionSeverity.Error, "Mixed weight systems are not allowed")
    {
    }
}
