/*
 * Defines a MediatR request that asks for the burette drive measurements recorded for a single
 * device test.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Queries;
/// <summary>
/// The handler answers with either the measurements response or a validation state explaining the
/// failure.
/// </summary>
public sealed record GetBuretteDriveCalibrationDataQuery(DeviceTestId TestId)
    : IRequest<Result<BuretteDriveMeasurementsResponse, IValidationState>>;
