/*
 * Copies the next certification date and the calibration date from device calibration info into a
 * burette test summaries read model, after a ThrowIfNull check on the source. Nothing else is
 * carried over, and both dates are assigned without any conversion.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Mappings
{
    public sealed class DevicesCalibrationInfoToBuretteTestSummariesReadModelMapper : DataModelReader<DevicesCalibrationInfo, BuretteTestSummariesReadModel>
    {
        public override BuretteTestSummariesReadModel Read(DevicesCalibrationInfo source)
        {
            source.ThrowIfNull(nameof(source));

            return new BuretteTestSummariesReadModel
            {
                NextCertificationDate = source.NextCertificationDate,
                CalibrationDate = source.CalibrationDate
            };
           
        }
    }
}
