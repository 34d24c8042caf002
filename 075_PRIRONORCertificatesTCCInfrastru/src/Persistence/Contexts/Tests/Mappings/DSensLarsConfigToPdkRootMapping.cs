/*
 * Maps a DSens configuration to a PdkRoot by delegating to a new DSensImportFileProvider on each
 * call; mapping onto an existing PdkRoot throws NotSupportedException.
 */
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Infrastructure.Lars;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TypeMapping;
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings;

public class DSensLarsConfigToPdkRootMapping :ITypeMapper<DSensLarsConfig, PdkRoot>
{
    public PdkRoot Map(DSensLarsConfig source)
    {
        return new DSensImportFileProvider().GetImportFile(source);
    }

    public PdkRoot Map(DSensLarsConfig source, PdkRoot initial)
    {
        throw new NotSupportedException();
    }
}
