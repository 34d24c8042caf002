using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Contracts
{
    /// <summary>
    /// The dynamic calibration results, keyed by their test.
    /// </summary>
    public interface IDynamicCalibrationRepository : IDataCollectionRepositoryBase<DynamicCalibration, CertificateTestId>
    {
    }
}
