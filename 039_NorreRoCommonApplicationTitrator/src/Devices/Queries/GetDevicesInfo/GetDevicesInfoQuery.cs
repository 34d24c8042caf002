/*
 * Defines a MediatR query that takes no parameters. Its result is either a response or a
 * validation state.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo;

public record GetDevicesInfoQuery : IRequest<Result<DevicesInfoResponse, IValidationState>>;

/// <summary>
/// The response pairs the device list with the length limits from DeviceInfoSectionConfig.
/// </summary>
public record DevicesInfoResponse(IReadOnlyCollection<SystemDeviceInfo> Devices, DeviceInfoSectionConfig Config);
