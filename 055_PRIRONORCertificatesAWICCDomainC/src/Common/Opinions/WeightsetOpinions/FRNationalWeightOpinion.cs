/*
 * Sealed error-severity opinion with a fixed message saying FR National Weight cannot be used.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Opinions.WeightsetOpinions;

public sealed class FRNationalWeightOpinion : Opinion
{
    public FRNationalWeightOpinion()
        : base(OpinionSeverity.Error, "FR National Weight cannot be used")
    {
    }
}
