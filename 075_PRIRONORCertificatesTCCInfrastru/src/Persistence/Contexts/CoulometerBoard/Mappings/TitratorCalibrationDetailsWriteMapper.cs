/*
 * Copies the titrator aggregate's software version onto the certificate device in the stored
 * record.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Mappings
{
    public class TitratorCalibrationDetailsWriteMapper :
        DataModelWriter<CertificateDataModel, TitratorCalibrationDetailsAggregate>
    {
        #region Public members

        public override void Write(CertificateDataModel certData, TitratorCalibrationDetailsAggregate aggregate)
        {
            // The name passed to the check spells out the nested path, so a failure names
            // CertificateDevice and not only the record.
            certData.CertificateDevice.ThrowIfNull("certData.CertificateDevice");
            certData.CertificateDevice.SoftwareVersion = aggregate.SoftwareVersion;
        }

        #endregion
    }
}
