/*
 * Handles the command that records a coulometer board's calibration details. The coulometer board
 * lookup must succeed first. A calibration details aggregate is then built from the request's
 * component id, serial number and software version, saved, and pushed to temporary storage. The
 * steps form one Result pipeline, so the first failing step's validation state is returned and the
 * later steps do not run.
 */
namespace PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands;

using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Repositories;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;

public sealed class SetCoulometerBoardCalibrationDetailsCommandHandler
    : IRequestHandler<SetCoulometerBoardCalibrationDetailsCommand, Result<Unit, IValidationState>>
{
    private readonly ICoulometerBoardRepository _coulometerBoardRepository;
    private readonly IComponentCalibrationDetailsRepository _calibrationComponentDetailsRepository;
    /// <summary>
    /// Receives the aggregate only after the repository save has succeeded.
    /// </summary>
    private readonly ITemporaryStorageUpdateService _temporaryStorage;

    public SetCoulometerBoardCalibrationDetailsCommandHandler(
        ICoulometerBoardRepository coulometerBoardRepository,
        IComponentCalibrationDetailsRepository calibrationComponentDetailsRepository,
        ITemporaryStorageUpdateService temporaryStorage)
    {
         _coulometerBoardRepository = coulometerBoardRepository.ThrowIfNull(nameof(coulometerBoardRepository));
         _calibrationComponentDetailsRepository =
            calibrationComponentDetailsRepository.ThrowIfNull(nameof(calibrationComponentDetailsRepository));
            _temporaryStorage =temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        SetCoulometerBoardCalibrationDetailsCommand request,
        CancellationToken cancellationToken)
    {
        // A null request throws here instead of becoming a validation failure.
        request.ThrowIfNull(nameof(request));

        // A failed board lookup stops the chain before Create, and a failed Create stops it before
        // the save. Check keeps the aggregate as the pipeline value but returns a failed save's
        // state, so storage is not updated. AsUnit then drops the aggregate, leaving callers only
        // success or a validation state.
        return await _coulometerBoardRepository
            .GetAsync(cancellationToken)!
            .Bind(couloBoard =>
                CoulometerBoardCalibrationDetailsAggregate.Create(
                    new CoulometerBoardCalibrationDetailsCandidate(
                        request.ComponentId,
                        request.SerialNumber,
                        request.SoftwareVersion)))
            .Check(couloBoardCalibDetails =>
                _calibrationComponentDetailsRepository.AddOrUpdateAsync(couloBoardCalibDetails, cancellationToken))
            .Tap(couloBoardCalibDetails =>
                _temporaryStorage.UpdateStorage(couloBoardCalibDetails, cancellationToken))
            .AsUnit()
            .ConfigureAwait(false);
    }
}
