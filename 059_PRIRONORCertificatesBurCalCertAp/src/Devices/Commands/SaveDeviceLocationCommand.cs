/*
 * A MediatR request carrying one DeviceLocationDto, whose reply is a Result that succeeds with
 * Unit, meaning no value, or fails with an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Domain.Titrators.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

public sealed record SaveDeviceLocationCommand(DeviceLocationDto Location) : IRequest<Result<Unit, IValidationState>>;
