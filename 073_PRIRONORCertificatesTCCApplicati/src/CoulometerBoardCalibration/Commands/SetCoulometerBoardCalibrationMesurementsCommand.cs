using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands
{
    /// <summary>
    /// Установить измерения калибровки Колометра.
    /// </summary>
    public sealed record SetCoulometerBoardCalibrationMesurementsCommand
        (DeviceTestId Id, CoulometerBoardCalibrationLarsDto LarsData, bool IsSuccess) :
        IRequest<Result<Unit, IValidationState>>;
}
