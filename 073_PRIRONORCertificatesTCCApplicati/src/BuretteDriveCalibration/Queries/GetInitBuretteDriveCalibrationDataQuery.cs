/*
 * Asks, via MediatR, for the initial calibration data of one device test.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Queries
{
    /// <summary>
    /// Success carries the measurements response; failure carries a validation state instead.
    /// </summary>
    public sealed record GetInitBuretteDriveCalibrationDataQuery(DeviceTestId Id) : IRequest<Result<BuretteDriveMeasurementsResponse, IValidationState>>;

}
