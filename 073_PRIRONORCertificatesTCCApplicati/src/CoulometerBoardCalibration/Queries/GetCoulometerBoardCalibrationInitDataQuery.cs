/*
 * Defines a MediatR request asking for the coulometer board calibration init data of one device
 * test.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries;

/// <summary>
/// Answers with the same DTO type as the data query, but this record is sealed and names its
/// identifier TestId.
/// </summary>
public sealed record GetCoulometerBoardCalibrationInitDataQuery(DeviceTestId TestId) : IRequest<Result<CoulometerBoardCalibrationDto, IValidationState>>;
