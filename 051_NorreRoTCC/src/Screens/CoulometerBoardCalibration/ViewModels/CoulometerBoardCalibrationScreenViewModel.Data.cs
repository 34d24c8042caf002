using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries;

namespace NorreRo.TCC.Screens.CoulometerBoardCalibration.ViewModels;

public partial class CoulometerBoardCalibrationScreenViewModel
{
    /// <summary>
    /// Loads the test's stored calibration (or its empty start) and shows it.
    /// </summary>
    private async Task<Result<Unit, IValidationState>> InitializeCalibrationData(CancellationToken cancellationToken)
    {
        return await _courier
            .Send(new GetCoulometerBoardCalibrationInitDataQuery(_testId), cancellationToken)
            .Tap(RefreshData)
            .Map(_ => Unit.Value)
            .ConfigureAwait(true);
    }
}
