/*
 * Handles the command that records a system device's calibration details. It builds a candidate
 * from the request's component id and software version, lets the aggregate's Create validate it,
 * saves the aggregate through the repository and then refreshes temporary storage. The steps form
 * one Result chain, so a validation failure from Create or a failed save stops the chain and comes
 * back as the error.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands {
  public sealed class SetSystemDeviceCalibrationDetailsCommandHandler :
    IRequestHandler<SetSystemDeviceCalibrationDetailsCommand, Result<Unit, IValidationState>> {
    private readonly ITemporaryStorageUpdateService _temporaryStorage;
    private readonly IComponentCalibrationDetailsRepository _componentCalibrationDetailsRepository;

    public SetSystemDeviceCalibrationDetailsCommandHandler(
      IComponentCalibrationDetailsRepository componentCalibrationDetailsRepository,
      ITemporaryStorageUpdateService temporaryStorage) {
      _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
      _componentCalibrationDetailsRepository =
        componentCalibrationDetailsRepository.ThrowIfNull(nameof(componentCalibrationDetailsRepository));
    }

    public Task<Result<Unit, IValidationState>> Handle(
      SetSystemDeviceCalibrationDetailsCommand request,
      CancellationToken cancellationToken) {
      request.ThrowIfNull(nameof(request));

      // Check passes the aggregate on only if AddOrUpdateAsync succeeded, and Tap runs only on
      // success, so temporary storage never receives details the repository rejected. AsUnit then
      // drops the aggregate, leaving the caller just success or the validation state.
      return
        SystemDeviceCalibrationDetailsAggregate
          .Create(
            new SystemDeviceCalibrationDetailsCandidate(
              request.ComponentId,
              request.SoftwareVersion))
          .Check(
            details => _componentCalibrationDetailsRepository.AddOrUpdateAsync(details, cancellationToken))
          .Tap(
            details => _temporaryStorage.UpdateStorage(details, cancellationToken))
          .AsUnit();
    }
  }
}
