/*
 * Declares the audit call that records a burette drive test's readings, as the restart handler
 * does before recreating a calibration.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Services
{
    public interface IBuretteDriveCalibrationAuditService : IService
    {
        Task UpdateAudit(AuditBuretteDriveTestDto dto, CancellationToken cancellationToken);
    }
}
