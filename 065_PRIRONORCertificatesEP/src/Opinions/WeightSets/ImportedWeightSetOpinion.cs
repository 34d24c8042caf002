/*
 * Opinion stating that a weight set used in an imported ACC certificate cannot be modified; its
 * severity is Info unless the caller chooses another.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class ImportedWeightSetOpinion : Opinion
    {
        public ImportedWeightSetOpinion(OpinionSeverity severity = OpinionSeverity.Info) 
            : base(severity, "Weightset is used in imported ACC Certificate and cannot be modified.")
        {
        }
    }
}
