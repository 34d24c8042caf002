/*
 * MediatR request for the initial DSens calibration data of one device test, answered in the same
 * Result shape as GetDSensCalibrationDataQuery.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;


namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Queries;

public record GetInitDSensCalibrationDataQuery(DeviceTestId Id) : IRequest<Result<DSensCalibrationDataDto, IValidationState>>
{
    /// <summary>
    /// Identifies the test; immutable after creation except through with-copies.
    /// </summary>
    public DeviceTestId Id { get; init; } = Id;
}
