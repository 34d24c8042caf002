/*
 * Closes the shared selected-weight-sets command over the AWICC model type, adding no members of
 * its own.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets
{
    /// <summary>
    /// Sealed with an empty body, so every member comes from the generic base.
    /// </summary>
    public sealed record SetSelectedWeightSetsCommand : SetBaseSelectedWeightsetsCommand<AwiccSelectedWeightSets>
    {
    }
}
