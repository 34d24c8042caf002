using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts
{
    /// <summary>
    /// The photo eyes of the lanes for each certificate stage, keyed by the stage.
    /// </summary>
    public interface IPhotoEyesRepository : IDataCollectionRepositoryBase<PhotoEyes, CertificateStage>
    {
    }
}
