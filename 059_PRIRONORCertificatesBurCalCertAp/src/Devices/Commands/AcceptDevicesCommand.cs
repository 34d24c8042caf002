/*
 * Declares a device-acceptance request that carries no data.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

/// <summary>
/// The handler answers with a Unit success or a validation-state failure.
/// </summary>
public sealed record AcceptDevicesCommand : IRequest<Result<Unit, IValidationState>>;
