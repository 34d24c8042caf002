/*
 * Error opinion stating that a weight set must be at least E2 or ASTM1.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class MostAccurateDevicesOpinion : Opinion
    {
        public MostAccurateDevicesOpinion() : base(OpinionSeverity.Error, "The weight set have to be at least E2 or ASTM1")
        {
        }
    }
}
