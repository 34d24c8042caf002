/*
 * Adapts the burette LARS configuration to a PdkRoot through the generic type-mapper interface.
 * Each Map call builds a new BuretteImportFileProvider and returns its import file. Mapping onto
 * an existing PdkRoot throws NotSupportedException.
 */
using System;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Lars;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Mapping
{
    public class BuretteLarsConfigToPdkRootMapping : ITypeMapper<BuretteCalibrationLarsConfig, PdkRoot>
    {
        public PdkRoot Map(BuretteCalibrationLarsConfig source)
        {
            return new BuretteImportFileProvider().GetImportFile(source);
        }

        public PdkRoot Map(BuretteCalibrationLarsConfig source, PdkRoot initial)
        {
            throw new NotSupportedException();
        }
    }
}
