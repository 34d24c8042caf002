using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts
{
    /// <summary>
    /// The belt conditions of each certificate stage, keyed by the stage.
    /// </summary>
    public interface IConditionsRepository : IDataCollectionRepositoryBase<ConditionEssence, CertificateStage>
    {
    }
}
