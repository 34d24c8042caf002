using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets.Candidates;

namespace NorreRo.AWICC.Screens.WeightSet
{
}
