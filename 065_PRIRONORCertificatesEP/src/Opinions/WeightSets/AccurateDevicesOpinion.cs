/*
 * Error opinion stating that a weight set must be at least F1 or ASTM3.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class AccurateDevicesOpinion : Opinion
    {
        public AccurateDevicesOpinion() : base(OpinionSeverity.Error, "The weight set have to be at least F1 or ASTM3")
        {
        }
    }
}
