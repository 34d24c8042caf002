using PRIRONOR.Certificates.AWICC.Domain.Entities.Results_Evaluation;
using PRIRONOR.Certificates.AWICC.Domain.Repository.Aggregates.TestEquipment;
using PRIRONOR.Certificates.AWICC.Domain.Repository.Base;
using PRIRONOR.Certificates.AWICC.Domain.Services.Results_Evaluation;
using PRIRONOR.Certificates.AWICC.Persistence.Models;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Domain.ValueObjects.Results_Evaluation;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets
{
    /// <summary>
    /// Declares no members; the whole command comes from the shared base, with
    /// AwiccSelectedWeightSets as the selected-weight-set type for this certificate. Being sealed,
    /// it cannot be subclassed further.
    /// </summary>
    public sealed record SetSelectedWeightSetsCommand : SetBaseSelectedWeightsetsCommand<AwiccSelectedWeightSets>
    {
    }
}
