/*
 * Sealed error opinion stating that FR National Weight cannot be used.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public sealed class FRNationalWeightOpinion : Opinion
    {
        public FRNationalWeightOpinion() : base(OpinionSeverity.Error, "FR National Weight cannot be used")
        {
        }
    }
}
