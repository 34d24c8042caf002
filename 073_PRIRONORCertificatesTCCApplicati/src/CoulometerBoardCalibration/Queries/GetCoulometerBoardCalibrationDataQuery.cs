/*
 * Defines a MediatR request asking for the coulometer board calibration data of one device test.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries;

/// <summary>
/// Success carries a CoulometerBoardCalibrationDto, and failure carries an IValidationState instead
/// of throwing.
/// </summary>
public record GetCoulometerBoardCalibrationDataQuery(DeviceTestId Id) : IRequest<Result<CoulometerBoardCalibrationDto, IValidationState>>;
