/*
 * Returns the burette calibration section held inside a certificate storage record. The result is
 * the record's own instance, so changes to it are changes to the record, and it is null when the
 * record has no section yet.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Mapping
{
    public class BuretteCalibrationDataModelReadMapper : DataModelReader<CertificateDataModel, BuretteCalibrationDataModel>
    {
        public override BuretteCalibrationDataModel Read(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            return source.BuretteCalibration;
        }
    }
}
