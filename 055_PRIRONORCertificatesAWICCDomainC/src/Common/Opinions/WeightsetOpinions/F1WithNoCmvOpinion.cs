/*
 * Error-severity opinion with a fixed message for an F1 weight detected with no CMV.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Opinions.WeightsetOpinions;

public class F1WithNoCmvOpinion : Opinion
{
    public F1WithNoCmvOpinion()
        : base(OpinionSeverity.Error, "F1 with no CMV detected")
    {
    }
}
