/*
 * Returns the sensitivity adjustment read model for a certificate stage directly, not wrapped in
 * Maybe or Result, so the type does not express an empty case.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts
{
    public interface ISensitivityAdjustingReadModelRepository
    {
        Task<SensitivityAdjustmentReadModel> GetSensitivityAdjustmentAsync(CertificateStage stage, CancellationToken cancellationToken);
    }
}
