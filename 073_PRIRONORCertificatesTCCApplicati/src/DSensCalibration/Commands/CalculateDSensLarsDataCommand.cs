/*
 * Handles a command that loads the calibration for a test, builds a candidate from the submitted
 * LARS data and from the digital multimeter and resistor box in the equipment, applies that
 * candidate to the calibration, saves it and then refreshes temporary storage. Each step runs only
 * if the ones before it succeeded. The first failing step returns its validation state, and the
 * later steps are skipped.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Extensions;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Extensions;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands;

public record CalculateDSensLarsDataCommand(DeviceTestId TestId, DSensLarsDataDto LarsData) : IRequest<Result<Unit, IValidationState>>;

public record CalculateDSensLarsDataCommandHandler(
	IDSensCalibrationRepository repository,
	ITemporaryStorageUpdateService temporaryStorageService,
	IEquipmentRepository equipmentRepository) : IRequestHandler<CalculateDSensLarsDataCommand, Result<Unit, IValidationState>>
{
	private readonly IDSensCalibrationRepository _repository = repository.ThrowIfNull(nameof(repository));

	private readonly ITemporaryStorageUpdateService _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));

	private readonly IEquipmentRepository _equipmentRepository = equipmentRepository.ThrowIfNull(nameof(equipmentRepository));

	public async Task<Result<Unit, IValidationState>> Handle(CalculateDSensLarsDataCommand request, CancellationToken cancellationToken)
	{
		request.ThrowIfNull(nameof(request));

		// The calibration is saved before the temporary storage is updated, so storage is
		// refreshed only after the save succeeds. If building or applying the candidate fails,
		// nothing is saved.
		return await _repository
			.GetAsync(request.TestId, cancellationToken)
			.Check(calibration => BuildCandidate(request.LarsData, cancellationToken)
				.Check(calibration.SetCalibrationData))
			.Check(calibration => _repository.AddOrUpdateAsync(calibration, cancellationToken))
			.Tap(calibration => _temporaryStorageService.UpdateStorage(calibration, cancellationToken))
			.AsUnit()
			.ConfigureAwait(false);
	}

	/// <summary>
	/// Fails if the equipment cannot be loaded. Combine needs both the multimeter and the resistor
	/// box, and if both are missing, their validation states are merged through Flatten into one
	/// failure.
	/// </summary>
	private async Task<Result<DSensCalibrationCandidate, IValidationState>> BuildCandidate(DSensLarsDataDto larsDataDto, CancellationToken cancellationToken) =>
		await _equipmentRepository
			.GetAsync(cancellationToken)
			.Bind(eq => eq.GetDigitalMultimeter()
				.Combine(eq.GetResistorBox(), ValidationStateBuilder.Flatten<DigitalMultimeterEntity, ResistorBoxEntity>)
				.Map((digitalMultimeter, resistorBox) => new DSensCalibrationCandidate(
					larsDataDto.ToCandidate(),
					new DSensTestSetupCandidate(
						digitalMultimeter.ToCandidate(),
						resistorBox.ToCandidate()))))
			.ConfigureAwait(false);
}
