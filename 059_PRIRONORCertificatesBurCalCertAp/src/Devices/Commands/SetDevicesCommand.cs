/*
 * A MediatR request carrying a read-only collection of SelectedDeviceDto items, whose reply
 * succeeds with Unit or fails with an IValidationState.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

public sealed record SetDevicesCommand(IReadOnlyCollection<SelectedDeviceDto> Devices) : IRequest<Result<Unit, IValidationState>>;
