using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands
{
    /// <summary>
    /// Перезапуск калибровки DSens
    /// </summary>
    public record RestartDSensCalibrationCommand(DeviceTestId TestId,               // Id перезапускаемого теста
                                                 RestartTestReason Reason)  // Причина сброса
        : IRequest<Result<Unit, IValidationState>>
    {
    }
}
