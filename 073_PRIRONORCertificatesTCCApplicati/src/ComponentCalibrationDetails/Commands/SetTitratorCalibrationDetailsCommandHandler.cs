/*
 * Handles the command that records the titrator's calibration details. It takes the component id
 * from the stored certificate's device and only the software version from the request. It loads
 * the certificate, builds and validates the aggregate, saves it through the repository and then
 * refreshes temporary storage, all in one Result chain.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands {
  public sealed class SetTitratorCalibrationDetailsCommandHandler :
    IRequestHandler<SetTitratorCalibrationDetailsCommand, Result<Unit, IValidationState>> {
    private readonly ICertificateRepository _certificateRepository;
    private readonly ITemporaryStorageUpdateService _temporaryStorage;
    private readonly IComponentCalibrationDetailsRepository _componentCalibrationDetailsRepository;

    public SetTitratorCalibrationDetailsCommandHandler(
      ICertificateRepository certificateRepository,
      IComponentCalibrationDetailsRepository componentCalibrationDetailsRepository,
      ITemporaryStorageUpdateService temporaryStorage) {
      _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
      _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
      _componentCalibrationDetailsRepository =
        componentCalibrationDetailsRepository.ThrowIfNull(nameof(componentCalibrationDetailsRepository));
    }

    public Task<Result<Unit, IValidationState>> Handle(
      SetTitratorCalibrationDetailsCommand request,
      CancellationToken cancellationToken) {
      request.ThrowIfNull(nameof(request));

      // Bind runs Create only if the certificate load succeeded, so a failed load ends the chain
      // before any aggregate exists. A Create validation failure or a failed AddOrUpdateAsync in
      // Check likewise skips Tap, so temporary storage is updated only with details the repository
      // accepted. AsUnit leaves the caller just success or the validation state.
      return
        _certificateRepository.GetAsync(cancellationToken)
          .Bind(
            cert =>
              TitratorCalibrationDetailsAggregate
                .Create(
                  new TitratorCalibrationDetailsCandidate(
                    cert.Device.ComponentId.Value,
                    request.SoftwareVersion)))
          .Check(
            details => _componentCalibrationDetailsRepository.AddOrUpdateAsync(details, cancellationToken))
          .Tap(
            details => _temporaryStorage.UpdateStorage(details, cancellationToken))
          .AsUnit();
    }
  }
}
