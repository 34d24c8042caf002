using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands
{
    /// <summary>
    /// Запустить калибровку Колометра.
    /// </summary>
    public sealed record CreateCoulometerBoardCalibrationCommand(DeviceTestId Id) :
        IRequest<Result<Unit, IValidationState>>;
}
