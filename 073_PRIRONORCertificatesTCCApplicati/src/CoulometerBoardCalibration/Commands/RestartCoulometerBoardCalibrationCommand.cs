using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands
{
    /// <summary>
    /// Перезапустить калибровку
    /// </summary>
    public sealed record RestartCoulometerBoardCalibrationCommand(DeviceTestId TestId, RestartTestReason Reason) :
        IRequest<Result<Unit, IValidationState>>;
}
