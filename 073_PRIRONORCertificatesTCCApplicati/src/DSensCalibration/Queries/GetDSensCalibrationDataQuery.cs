/*
 * MediatR request for one device test's DSens calibration data; sending it yields a Result holding
 * either the DTO or an IValidationState describing the failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;


namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Queries;

public record GetDSensCalibrationDataQuery(DeviceTestId TestId) : IRequest<Result<DSensCalibrationDataDto, IValidationState>>
{
    /// <summary>
    /// Set once from the constructor argument; init still permits changed copies via with.
    /// </summary>
    public DeviceTestId TestId { get; init; } = TestId;
}
