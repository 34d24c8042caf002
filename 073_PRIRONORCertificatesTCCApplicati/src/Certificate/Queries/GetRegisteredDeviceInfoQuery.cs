/*
 * MediatR query keyed by both component id and component type, answered with a DeviceInfoResponse
 * on success or a validation state on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries;

public record GetRegisteredDeviceInfoQuery(ComponentId ComponentId, ComponentType ComponentType) : IRequest<Result<DeviceInfoResponse, IValidationState>>;
