using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Infrastructure.Lars;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TypeMapping;
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings;

/// <summary>
/// Maps a burette drive configuration to the test order file the burette drive screen sends; only the
/// one-argument form is supported.
/// </summary>
public class BuretteDriveLarsConfigToPdkRootMapping : ITypeMapper<BuretteDriveLarsConfig, PdkRoot>
{
    public PdkRoot Map(BuretteDriveLarsConfig source)
    {
        return new BuretteDriveImportFileProvider().GetImportFile(source);
    }

    public PdkRoot Map(BuretteDriveLarsConfig source, PdkRoot initial)
    {
        throw new NotSupportedException();
    }
}
