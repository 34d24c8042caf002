/*
 * A MediatR request with no data, whose reply succeeds with Unit, meaning no value, or fails with
 * an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

public record CreateDevicesInformationCommand : IRequest<Result<Unit, IValidationState>>;
