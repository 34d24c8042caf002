/*
 * Declares a MediatR request carrying a device location; its handler answers with Unit on success
 * or a validation state.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Application.Titrators.Devices.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands;

/// <summary>
/// DeviceLocation defaults to null, so the command can be created with no arguments.
/// </summary>
public record SaveSystemCommand(DeviceLocationDto DeviceLocation = null) : IRequest<Result<Unit, IValidationState>>;
