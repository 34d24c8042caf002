/*
 * Error-severity opinion that DeviceWeightSystemReviewer returns when the weight systems of the
 * weight set and the device differ.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets
{
    public class DeviceWeightSystemOpinion
        : Opinion
    {
        public DeviceWeightSystemOpinion()
            : base(OpinionSeverity.Error, "Weight set has to be the same weighing system as device")
        {
        }
    }
}
