using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts
{
    /// <summary> The sensitivity adjustments made in the certificate's stages. </summary>
    public interface ISensitivityAdjustingRepository : IDataRepositoryBase<SensitivityAdjusting>
    {
    }
}
