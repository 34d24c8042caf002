using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands
{
    /// <summary>
    /// Создание контекста калибровки DSens
    /// </summary>
    public sealed record CreateDSensCalibrationContextCommand(DeviceTestId TestId) : IRequest<Result<Unit, IValidationState>>
    {
    }
}
