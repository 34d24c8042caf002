/*
 * Error opinion stating that the weight set must use the same weighing system as the device.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class DeviceWeightSystemOpinion: Opinion
    {
        public DeviceWeightSystemOpinion() : base(OpinionSeverity.Error, "Weight set has to be the same weighing system as device")
        {
        }
    }
}
