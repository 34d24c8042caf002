/*
 * Describes one group of measurements by its state, category, type and restart flag, with optional
 * measurements and calculations attached.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

/// <summary>
/// The last two parameters default to null, not empty collections, so readers must check both
/// before use.
/// </summary>
public record BuretteCalibrationMeasurementsGroupDto(LarsActionsState State,
                                                      BuretteCalibrationCategory WeightAt,
                                                      BuretteCalibrationType Type,
                                                      bool CanBeRestarted,
                                                      IReadOnlyCollection<BuretteCalibrationMeasurementDto>? Measurements = null,
                                                      BuretteMeasurementsCalculationsDto? Calculations = null);
