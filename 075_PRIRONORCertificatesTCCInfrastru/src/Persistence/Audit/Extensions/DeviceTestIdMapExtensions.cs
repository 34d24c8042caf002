/*
 * Converts a device test identifier DTO into its persistence model, copying the component id and
 * mapping run options and stage through their own ToDataModel extensions.
 */
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Extensions
{
    public static class DeviceTestIdMapExtensions
    {
        public static DeviceTestIdDataModel ToDataModel(this DeviceTestIdDto dto)
        {
            dto.ThrowIfNull(nameof(dto));

            // The resulting model is what ScreenTimeMonitorHandler stores as the Test of each
            // screen log entry.
            return new DeviceTestIdDataModel()
            {
                ComponentId = dto.ComponentId,
                RunOptions = dto.RunOptions.ToDataModel(),
                Stage = dto.Stage.ToDataModel(),
            };
        }
        
    }
}
