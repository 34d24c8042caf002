/*
 * Writes a certificate's calibration info onto its stored record, replacing any earlier
 * calibration record whole. The reference and series burette entries are copied field by field.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Mappings
{
    public sealed class DevicesCalibrationInfoDataModelWriteMapper :
        DataModelWriter<CertificateDataModel, DevicesCalibrationInfo>
    {
        public override void Write(CertificateDataModel certData, DevicesCalibrationInfo obj)
        {
            // Both Map calls run inside the initializer before CalibrationInfo is assigned. If
            // either one throws, the record keeps its earlier calibration info.
            certData.CalibrationInfo = new DevicesCalibrationInfoDataModel
            {
                CalibrationDate = obj.CalibrationDate,
                NextCertificationDate = obj.NextCertificationDate,
                ReferenceBurette = Map(obj.ReferenceBurette),
                SeriesBurette = Map(obj.SeriesBurette),
            };
        }

        private static BuretteCalibrationInfoDataModel Map(BuretteCalibrationInfo obj)
        {
            // Only the serial number and the two certification dates are carried over.
            obj.ThrowIfNull(nameof(obj));

            return new BuretteCalibrationInfoDataModel
            {
                SerialNumber = obj.SerialNumber,
                AsFoundCertificationDate = obj.AsFoundCertificationDate,
                AsLeftCertificationDate = obj.AsLeftCertificationDate
            };
        }
    }
}
