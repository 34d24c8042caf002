/*
 * Declares the single asynchronous call that records a DSens calibration test in the audit,
 * passing the test's data as a DTO.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Services
{
    public interface IDSensCalibrationAuditService : IService
    {
        Task UpdateAudit(AuditDSensTestDto dto, CancellationToken cancellationToken);
    }
}
