/*
 * Handles the command that stores coulometer board calibration measurements. It loads the digital
 * multimeter from the equipment record and the calibration by the request's Id, then combines both
 * results. It applies the request's LarsData to the calibration together with the multimeter, then
 * saves the calibration and updates temporary storage. Any failure comes back as a validation
 * state and skips the remaining steps.
 */
namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands;

using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using Mappings;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories;
using Certificates.TCC.Domain.Equipment.Respositories;
using Certificates.TCC.Domain.CoulometerBoardCalibration;
using Certificates.TCC.Domain.Equipment;
using Certificates.TCC.Application.TemporaryStorage;
using Certificates.TCC.Domain.Equipment.Entities;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

public sealed class SetCoulometerBoardCalibrationMesurementsCommandHandler :
    IRequestHandler<SetCoulometerBoardCalibrationMesurementsCommand, Result<Unit, IValidationState>>
{
    private readonly ICoulometerBoardCalibrationRepository repository;
    private readonly ITemporaryStorageUpdateService _temporaryStorage;
    private readonly IEquipmentRepository _equipmentRepository;

    public SetCoulometerBoardCalibrationMesurementsCommandHandler(
        ICoulometerBoardCalibrationRepository repository,
        ITemporaryStorageUpdateService temporaryStorage,
        IEquipmentRepository equipmentRepository)
    {
        this.repository = repository.ThrowIfNull(nameof(repository));
        _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
        _equipmentRepository = equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        SetCoulometerBoardCalibrationMesurementsCommand request,
        CancellationToken cancellationToken)
    {
        request.ThrowIfNull(nameof(request));

        // Both lookups are awaited one after the other and both always run. If both fail, Combine
        // can merge their two validation states through ValidationStateBuilder.Flatten instead of
        // reporting only one.
        var digitalMultimeter = await GetDigitalMultimeter(cancellationToken).ConfigureAwait(false);
        var calibration = await repository.GetAsync(request.Id, cancellationToken).ConfigureAwait(false);

        // The tuple gives the pair readable names. Check keeps the tuple as the value but stops
        // the chain if SetCalibrationData fails, so rejected data is neither saved nor stored.
        return await digitalMultimeter
                .Combine(calibration, ValidationStateBuilder.Flatten)
                .Map(d => (dmm : d.Item1, data : d.Item2))
                .Check(d => d.data.SetCalibrationData(request.LarsData.ToCandidate(), d.dmm))
                .Tap(d => repository.AddOrUpdateAsync(d.data, cancellationToken))
                .Tap(d => _temporaryStorage.UpdateStorage(d.data, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
    }

    /// <summary>
    /// Fails if the equipment lookup fails; otherwise the equipment's GetDigitalMultimeter result,
    /// success or failure, becomes the outcome.
    /// </summary>
    private Task<Result<DigitalMultimeterEntity, IValidationState>> GetDigitalMultimeter(
        CancellationToken cancellationToken) =>
        _equipmentRepository.GetAsync(cancellationToken)!
            .Bind(eq => eq.GetDigitalMultimeter());
}
