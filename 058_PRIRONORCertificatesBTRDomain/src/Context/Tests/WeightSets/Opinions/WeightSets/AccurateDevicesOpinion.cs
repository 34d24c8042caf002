/*
 * Error-severity opinion with a fixed message demanding at least class F1 or ASTM3.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets
{
    public class AccurateDevicesOpinion
        : Opinion
    {
        public AccurateDevicesOpinion()
            : base(OpinionSeverity.Error, "The weight set have to be at least F1 or ASTM3")
        {
        }
    }
}
