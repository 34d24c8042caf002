/*
 * Defines a parameterless MediatR request whose handler returns either a
 * WeighingDeviceConfiguration or, on error, an IValidationState.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries;

using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

public record GetWeighingDeviceConfigurationQuery :
    IRequest<Result<WeighingDeviceConfiguration, IValidationState>>;
