/*
 * Holds what a burette calibration is set up with: the burette device, a drive read model, the
 * balance and reference burette equipment, and the current calibration step.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Repositories;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;

/// <summary>
/// Sealed, so no derived record can extend it.
/// </summary>
public sealed record BuretteCalibrationConfigCandidate(
    BuretteDevice Burette,
    DeviceReadModel BuretteDrive,
    BalanceEquipment Balance,
    ReferenceBuretteEquipment ReferenceBurette,
    CurrentBurreteCalibrationReadModel CalibrationStep);
