/*
 * Defines a MediatR request that pairs a device test id with a LARS data DTO.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands;

/// <summary>
/// A Unit result carries no value on success, and failures come back as an IValidationState.
/// </summary>
public sealed record CalculateBuretteDriveLarsDataCommand(
    DeviceTestId TestId,
    BuretteDriveLarsDto LarsDataDto
) : IRequest<Result<Unit, IValidationState>>;
