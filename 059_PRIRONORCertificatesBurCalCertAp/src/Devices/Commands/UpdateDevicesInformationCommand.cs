/*
 * Bundles a read-only list of device records into one MediatR request.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

/// <summary>
/// Success carries no value; failure carries an IValidationState.
/// </summary>
public sealed record UpdateDevicesInformationCommand(ReadOnlyCollection<DeviceInfoDto> Devices)
    : IRequest<Result<Unit, IValidationState>>;
