/*
 * MediatR request that carries a batch of device entries to save, one SaveDeviceDto per device.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands;

/// <summary>
/// On success the Result holds Unit, so no data; on failure it holds an IValidationState.
/// </summary>
public record ChangeDevicesCommand(IReadOnlyCollection<SaveDeviceDto> Devices)
    : IRequest<Result<Unit, IValidationState>>;
