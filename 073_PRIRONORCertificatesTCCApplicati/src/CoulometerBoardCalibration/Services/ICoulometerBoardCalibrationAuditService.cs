/*
 * Declares the single asynchronous call that records a coulometer board calibration test in the
 * audit, passing the test's data as a DTO.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Services
{
    public interface ICoulometerBoardCalibrationAuditService : IService
    {
        Task UpdateAudit(AuditCoulometerBoardTestDto dto, CancellationToken cancellationToken);
    }
}
