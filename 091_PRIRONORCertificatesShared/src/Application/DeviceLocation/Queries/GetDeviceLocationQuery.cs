/*
 * Mediator request for the device location; its handler returns either a DeviceLocationResponse or
 * an IValidationState failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries;

public record GetDeviceLocationQuery : IRequest<Result<DeviceLocationResponse, IValidationState>>;
