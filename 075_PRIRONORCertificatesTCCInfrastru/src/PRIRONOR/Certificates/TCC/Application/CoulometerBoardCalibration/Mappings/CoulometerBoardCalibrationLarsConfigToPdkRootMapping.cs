/*
 * Maps a LARS coulometer board calibration configuration to a PdkRoot import file by handing it to
 * a new CoulometerBoardImportFileProvider on each call.
 */
namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Mappings
{
    using System;
    using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
    using PRIRONOR.Certificates.TCC.Infrastructure.Lars;
    using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
    using PRIRONOR.TypeMapping;

    public class CoulometerBoardCalibrationLarsConfigToPdkRootMapping : ITypeMapper<CoulometerBoardCalibrationLarsConfig, PdkRoot>
    {
        public PdkRoot Map(CoulometerBoardCalibrationLarsConfig source)
        {
            // A fresh provider is created per call, so no provider state is kept between mappings.
            return new CoulometerBoardImportFileProvider().GetImportFile(source);
        }

        public PdkRoot Map(CoulometerBoardCalibrationLarsConfig source, PdkRoot initial)
        {
            throw new System.NotImplementedException();
        }
    }
}
