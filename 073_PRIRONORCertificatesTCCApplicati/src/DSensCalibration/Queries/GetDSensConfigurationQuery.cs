/*
 * MediatR request for one device test's DSens Lars configuration, answered as a Result carrying
 * either a DSensLarsConfig or an IValidationState.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;


namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Queries;

public record GetDSensConfigurationQuery(DeviceTestId Id) : IRequest<Result<DSensLarsConfig, IValidationState>>
{
    /// <summary>
    /// Fixed at construction; only a with-expression can produce a copy holding another test.
    /// </summary>
    public DeviceTestId Id { get; init; } = Id;
}
