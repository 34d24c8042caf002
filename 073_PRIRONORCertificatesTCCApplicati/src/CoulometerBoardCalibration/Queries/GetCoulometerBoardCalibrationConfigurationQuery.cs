/*
 * Defines a MediatR request asking for the coulometer board calibration configuration belonging to
 * one device test.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries;

/// <summary>
/// Success carries the CoulometerBoardCalibrationLarsConfig, and failure carries an
/// IValidationState instead of throwing.
/// </summary>
public record GetCoulometerBoardCalibrationConfigurationQuery(DeviceTestId Id) : IRequest<Result<CoulometerBoardCalibrationLarsConfig, IValidationState>>;
