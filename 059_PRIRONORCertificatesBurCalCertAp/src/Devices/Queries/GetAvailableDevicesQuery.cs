/*
 * Defines a MediatR request for the available devices, answered with a DTO or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Queries;

public record GetAvailableDevicesQuery() : IRequest<Result<AvailableDevicesDto, IValidationState>>;
