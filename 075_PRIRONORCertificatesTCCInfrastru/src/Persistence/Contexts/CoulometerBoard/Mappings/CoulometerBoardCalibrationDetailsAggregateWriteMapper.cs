/*
 * Writes a coulometer board's calibration details back into an existing certificate data model by
 * overwriting the serial number and software version of its stored board. The board's ComponentId
 * and other data are left as they are.
 */
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Mappings
{
    public class CoulometerBoardCalibrationDetailsAggregateWriteMapper :
        DataModelWriter<CertificateDataModel, CoulometerBoardCalibrationDetailsAggregate>
    {
        public CoulometerBoardCalibrationDetailsAggregateWriteMapper()
        {
        }

        public override void Write(CertificateDataModel certData, CoulometerBoardCalibrationDetailsAggregate aggregate)
        {
            // The board record is never created here, so a certificate without one stops at this
            // check.
            certData.Devices.CoulometerBoard.ThrowIfNull("certData.Devices.CoulometerBoard");
            certData.Devices.CoulometerBoard.SerialNumber = aggregate.SerialNumber;
            certData.Devices.CoulometerBoard.SoftwareVersion = aggregate.SoftwareVersion;
        }
    }
}
