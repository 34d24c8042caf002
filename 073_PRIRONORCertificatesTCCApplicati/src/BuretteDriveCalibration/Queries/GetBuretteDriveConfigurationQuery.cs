/*
 * Defines a MediatR request for the burette drive configuration of one device test.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Queries;
/// <summary>
/// The result holds either that configuration object or a validation state describing why it could
/// not be produced.
/// </summary>
public sealed record GetBuretteDriveConfigurationQuery(DeviceTestId Id)
    : IRequest<Result<BuretteDriveLarsConfig, IValidationState>>;
